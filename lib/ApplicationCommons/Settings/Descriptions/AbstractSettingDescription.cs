using System;
using System.Configuration;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Descriptions
{
    /// <summary>
    /// How one appSettings entry is read and written. The value in force is, in this order:
    /// the entry's text, when it parses and passes the validator; else the synonym's reading
    /// (its entry only, not its default), converted; else, when the entry is missing (or cannot
    /// be parsed and no read error handler is given), the default, or null without one. The
    /// validator checks the default too. An entry that fails validation with no synonym reading
    /// to replace it throws with the key.
    /// </summary>
    public abstract class AbstractSettingDescription<T> : ISettingAccessor
    {
        private AbstractSettingValidator<T> validator;
        private bool hasDefault;
        private T defaultValue;
        private AbstractSettingDescription<T> synonym;
        private Func<T, T> synonymConverter;
        private string templateKey;
        private Func<AbstractSettingDescription<T>, T> onReadError;

        protected AbstractSettingDescription(string key)
        {
            Key = key;
            Delimiter = ";";
        }

        public string Key { get; }

        /// <summary>
        /// Separates the items of a list value; ";" unless PARAMETERS sets another.
        /// </summary>
        protected string Delimiter { get; private set; }

        public AbstractSettingDescription<T> VALIDATION_CONTEXT<TValidator>() where TValidator : AbstractSettingValidator<T>, new()
        {
            validator = new TValidator();
            return this;
        }

        public AbstractSettingDescription<T> DEFAULT(T value)
        {
            hasDefault = true;
            defaultValue = value;
            return this;
        }

        /// <summary>
        /// Read when this entry is missing or invalid; its value passes through the converter
        /// (null: taken as is).
        /// </summary>
        public AbstractSettingDescription<T> SYNONYM(AbstractSettingDescription<T> synonym, Func<T, T> converter)
        {
            this.synonym = synonym;
            synonymConverter = converter;
            return this;
        }

        /// <summary>
        /// delimiter: separates list items; templateKey: the name of the value's layout, shown in
        /// error messages; onReadError: called when the text cannot be parsed, its result is taken
        /// as the text's value (it may throw instead). Without it an unparsable entry counts as
        /// missing.
        /// </summary>
        public AbstractSettingDescription<T> PARAMETERS(string delimiter, string templateKey, Func<AbstractSettingDescription<T>, T> onReadError)
        {
            if (delimiter != null)
                Delimiter = delimiter;
            this.templateKey = templateKey;
            this.onReadError = onReadError;
            return this;
        }

        /// <summary>
        /// Parses the stored text; false when it cannot.
        /// </summary>
        protected abstract bool TryParse(string text, out T value);

        /// <summary>
        /// The stored text of a value, in the form TryParse accepts.
        /// </summary>
        protected abstract string Format(T value);

        object ISettingAccessor.Read(KeyValueConfigurationCollection settings)
        {
            T value;
            Exception error;
            if (TryRead(settings, out value, out error))
                return value;
            if (error != null)
                throw error;
            // Missing: a value type without a default has no value in force.
            if (!hasDefault && default(T) != null)
                return null;
            value = hasDefault ? defaultValue : default(T);
            error = Validate(value);
            if (error != null)
                throw error;
            return value;
        }

        void ISettingAccessor.Write(KeyValueConfigurationCollection settings, object value)
        {
            if (value == null)
            {
                settings.Remove(Key);
                return;
            }
            var text = Format((T) value);
            var element = settings[Key];
            if (element == null)
                settings.Add(Key, text);
            else
                element.Value = text;
        }

        /// <summary>
        /// The entry's valid value, else the synonym's reading, converted. error is set when the
        /// entry is there but fails validation.
        /// </summary>
        private bool TryRead(KeyValueConfigurationCollection settings, out T value, out Exception error)
        {
            value = default(T);
            error = null;
            var element = settings[Key];
            if (element != null)
            {
                T parsed;
                var readable = TryParse(element.Value, out parsed);
                if (!readable && onReadError != null)
                {
                    parsed = onReadError(this);
                    readable = true;
                }
                if (readable)
                {
                    error = Validate(parsed);
                    if (error == null)
                    {
                        value = parsed;
                        return true;
                    }
                }
            }
            if (synonym != null)
            {
                T synonymValue;
                Exception synonymError;
                if (synonym.TryRead(settings, out synonymValue, out synonymError))
                {
                    value = synonymConverter != null ? synonymConverter(synonymValue) : synonymValue;
                    error = null;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// null when the value passes (or there is no validator), else the error to throw: it
        /// names the key and keeps the validator's own exception as the inner one.
        /// </summary>
        private Exception Validate(T value)
        {
            if (validator == null)
                return null;
            Exception cause = null;
            try
            {
                if (validator.IsValid(value))
                    return null;
            }
            catch (Exception x)
            {
                cause = x;
            }
            var message = String.Format("НЕКОРРЕКТНОЕ ЗНАЧЕНИЕ В КОНФИГУРАЦИОННОМ ФАЙЛЕ ДЛЯ КЛЮЧА: [{0}], ЗНАЧЕНИЕ: [{1}]", Key, value == null ? "NULL" : Format(value));
            if (templateKey != null)
                message += String.Format(", ФОРМАТ: [{0}]", templateKey);
            if (cause != null)
                message += ". " + cause.Message;
            return new ConfigurationErrorsException(message, cause);
        }
    }
}
