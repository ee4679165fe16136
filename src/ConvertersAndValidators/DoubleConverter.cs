/*
 * Supplies two WPF binding helpers. One is a value converter that shows a double as a whole
 * number. The other is a validation rule that accepts text that is empty, zero, or a number within
 * configurable bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace ConvertersAndValidators
{
    /// <summary>
    /// Implement conversion between the double data from the server and the integer
    /// value displayed
    /// </summary>
    public class DoubleConverter : IValueConverter
    {
        /// <summary>
        /// Unboxes the source as a double and casts it to int, which truncates toward zero: 3.9
        /// shows as 3 and -2.5 as -2. Any source that is not a boxed double throws
        /// InvalidCastException.
        /// </summary>
        public object Convert([SuppressMessage("Microsoft.Performance", "CA1801")]
            object value, [SuppressMessage("Microsoft.Performance", "CA1801")]
            Type tagetType, [SuppressMessage("Microsoft.Performance", "CA1801")]
            object parameter,
            [SuppressMessage("Microsoft.Performance", "CA1801")]
            CultureInfo culture)
        {
            return (int)(double)value;
        }

        /// <summary>
        /// Passes the target value back unchanged, with no conversion to double.
        /// </summary>
        public object ConvertBack([SuppressMessage("Microsoft.Performance", "CA1801")]
            object value, [SuppressMessage("Microsoft.Performance", "CA1801")]
            Type tagetType, [SuppressMessage("Microsoft.Performance", "CA1801")]
            object parameter,
            [SuppressMessage("Microsoft.Performance", "CA1801")]
            CultureInfo culture)
        {
            return value;
        }
    }
    /// <summary>
    /// Implement data validation for numeric values
    /// </summary>
    public class NumericValidation : ValidationRule
    {
        /// <summary>
        /// Any failure in the cast or the parse, including a null or non-string value, is reported
        /// as illegal characters. Empty text leaves valNum at 0 and so passes.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            decimal valNum = 0;

            try
            {
                if (((string)value).Length > 0)
                {
                    valNum = Decimal.Parse((string)value, NumberStyles.Number, cultureInfo);
                }
            }
            catch
            {
                return new ValidationResult(false, "Illegal characters.");
            }
            // Zero is accepted whatever the bounds. With Min 1 and Max 10, "0" and "5" pass while
            // "11" fails.
            if ((valNum == 0) || (valNum >= Min && valNum <= Max))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, "Not zero or in range " + Min.ToString() + " to " + Max.ToString() + ".");
            }
        }

        private decimal _min = Decimal.MinValue;
        public decimal Min
        {
            get { return _min; }
            set { _min = value; }
        }

        private decimal _max = Decimal.MaxValue;
        public decimal Max
        {
            get { return _max; }
            set { _max = value; }
        }
    }
}
