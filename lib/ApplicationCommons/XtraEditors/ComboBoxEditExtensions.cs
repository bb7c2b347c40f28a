using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.XtraEditors
{
    public static class ComboBoxEditExtensions
    {
        /// <summary>
        /// Replaces the combo's items with the given ones, in their order.
        /// </summary>
        public static void SetDataSource<T>(this ComboBoxEdit comboBoxEdit, IEnumerable<T> dataSource)
        {
            comboBoxEdit.Properties.Items.Clear();
            comboBoxEdit.Properties.Items.AddRange(dataSource.Cast<object>().ToArray());
        }
    }
}
