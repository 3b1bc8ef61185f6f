/*
 * Extension conversions to int and double that return 0 instead of throwing when text cannot be
 * parsed; the object overload goes through its ToString text.
 */
namespace WelraVio.Classes
{
    static class Extended
    {
        public static int ToInt(this double value)
        {
            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)value;
        }

        public static int ToInt(this string value)
        {
            int i = 0;
            try
            {
                int.TryParse(value, out i);
            }
            catch
            {
                return 0;
            }
            return i;
        }

        /// <summary>
        /// The value must not be null, because ToString is called on it.
        /// </summary>
        public static int ToInt(this object value)
        {
            return value.ToString().ToInt();
        }



        public static double ToDouble(this int value)
        {
            return value;
        }

        public static double ToDouble(this string value)
        {
            double val = 0;
            double.TryParse(value, out val);
            return val;
        }
    }
}
