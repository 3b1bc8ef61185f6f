namespace WelraVio
{
    class CommonVariables
    {
        /// <summary>
        /// Colour numbers that LogFiles maps to a log line colour.
        /// </summary>
        public enum ColorSave
        {
            csRed = 1
        }
    }
}
