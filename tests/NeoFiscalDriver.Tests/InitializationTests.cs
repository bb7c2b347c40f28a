/*
 * Checks first-start initialization of the register against the fiscalization service run by Fsc.
 * Creating a CustomApplicationContext on an uninitialized folder brings up the initialization form
 * while Ui.Answering runs the start-up. Operator plays the operator: it types tokens in turn,
 * clicks OK on message boxes and confirms the registration data. The tests check the stored
 * KKMInfo and the confirmation recorded in Fsc's data folder. They also check that a cancelled
 * initialization stores nothing and leaves the copy printing menu unavailable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using DevExpress.XtraEditors;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class InitializationTests
    {
        [Fact]
        public void TokenIsCheckedThenConfirmedDataInitializeTheRegister()
        {
            Ui.Run(() =>
            {
                using (new WorkFolder())
                {
                    Config.Use();
                    var token = Fsc.Register("600100000001");
                    var messages = new List<string>();
                    string shownRnm = null;
                    CustomApplicationContext context = null;
                    try
                    {
                        Ui.Answering(() =>
                        {
                            context = new CustomApplicationContext();
                            // Waits for the copy printing menu item to become available, which the
                            // test takes as the end of initialization.
                            Ui.WaitFor(() => Ui.Field<ToolStripMenuItem>(context, "tsmiPrintDocumentCopyItem").Available);
                        }, Operator(messages, new[] { "", "T-unknown", token }, form =>
                        {
                            shownRnm = Ui.Field<TextEdit>(form, "teRNM").Text;
                            Ui.Click(form, "Подтвердить");
                        }));
                    }
                    finally
                    {
                        if (context != null) context.Dispose();
                    }

                    // Three tokens give two boxes. The empty token is asked for again, the unknown
                    // one brings the service's not-found text, and the registered one goes
                    // straight to the confirmation form.
                    Assert.Equal(new[] { "Укажите токен инициализации ККМ", "Токен инициализации \"T-unknown\" не найден" }, messages);
                    Assert.Equal("600100000001", shownRnm);
                    Assert.Equal("600100000001", DbContext.Filter<KKMInfo>().Single().RNM);
                    Assert.True(File.Exists(Path.Combine(Fsc.DataFolder, "confirmed", token)));
                }

                // Without a step before the work, the work and the step after it still run.
                using (var form = new Form())
                {
                    // Reading Handle creates the form's window handle before DoAsync is called.
                    var handle = form.Handle;
                    var steps = new List<string>();
                    form.DoAsync(null, () => steps.Add("work"), () => steps.Add("after"), e => steps.Add(e.GetType().Name));
                    // The wait ends when any step other than "work" is recorded, so it stops
                    // whether "after" or the error callback ran. The error callback adds the
                    // exception's type name, and the assertion tells the two cases apart.
                    Ui.WaitFor(() => steps.Count > 0 && steps.Last() != "work");
                    Assert.Equal(new[] { "work", "after" }, steps);
                }
            });
        }

        [Fact]
        public void UnreachableServiceIsReportedAndCancelLeavesTheRegisterUninitialized()
        {
            Ui.Run(() =>
            {
                using (new WorkFolder("<FiscalMemory />"))
                {
                    // Nothing is expected to listen on port 1, so every call to the service fails
                    // without an answer.
                    Config.Use("FiscalizationConfiguration.FSCServiceUrl", "http://127.0.0.1:1/fsc/");
                    Logged.Clear();
                    var messages = new List<string>();
                    CustomApplicationContext context = null;
                    try
                    {
                        Ui.Answering(() =>
                        {
                            context = new CustomApplicationContext();
                            Ui.WaitFor(() => Logged.Contains("Инициализация ККМ была отменена"));
                        }, Operator(messages, new[] { "T-any", null }, null));
                        Assert.False(Ui.Field<ToolStripMenuItem>(context, "tsmiPrintDocumentCopyItem").Available);
                    }
                    finally
                    {
                        if (context != null) context.Dispose();
                        Config.Use();
                    }

                    Assert.Equal(new[] { "При обращении к сервису фискализатора возникла ошибка, попробуйте отправить запрос еще раз" }, messages);
                    Assert.Empty(DbContext.Filter<KKMInfo>());
                }
            });
        }

        /// <summary>
        /// Answers the message boxes with OK, and enters the next token (null: Cancel) on the
        /// initialization form once the answer to the previous one has come.
        /// </summary>
        private static Func<Form, bool> Operator(List<string> messages, string[] tokens, Action<Form> confirm)
        {
            // step counts the tokens typed so far. A token is typed only when step equals the
            // number of boxes answered, so each token waits for the answer to the previous one. In
            // the first test, "" goes in at step 0 and its prompt makes the count 1; "T-unknown"
            // follows and its not-found makes 2; the real token then goes in at step 2. The real
            // token brings no box, so step 3 stays ahead of the count and nothing more is typed.
            var step = 0;
            return form =>
            {
                var text = Ui.MessageText(form);
                if (text != null)
                {
                    messages.Add(text);
                    Ui.Click(form, "OK");
                    return true;
                }
                if (form is ConfirmationForm)
                {
                    confirm(form);
                    return true;
                }
                // A token is also held back while any open form still shows a message.
                var noMessageOpen = Application.OpenForms.Cast<Form>().All(x => Ui.MessageText(x) == null);
                if (form is InitializationForm && step == messages.Count && step < tokens.Length && noMessageOpen)
                {
                    var token = tokens[step++];
                    if (token == null)
                    {
                        Ui.Click(form, "Отмена");
                        return true;
                    }
                    Ui.Field<TextEdit>(form, "teInitializationToken").Text = token;
                    Ui.Click(form, "Далее");
                }
                return false;
            };
        }
    }
}
