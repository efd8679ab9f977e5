using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        /// <summary>
        /// The port of the chosen server, which the login puts in the start-up parameters.
        /// </summary>
        public static int GetUserLoginPort()
        {
            return SafeConvertToInt32(Super.GetXapParamByName("loginport", string.Empty));
        }
    }
}
