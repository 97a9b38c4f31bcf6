using System;

namespace RalriBex.UtilityClasses
{
    public static class WebServices
    {
        /// <summary>The test server's URL; while BaseURL points at it, withdrawals may skip the OTP.</summary>
        public static string HTTP_MAIN_TESTSERVICEURL
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("RALRIBEX_TESTSERVICEURL");
                return string.IsNullOrEmpty(value) ? ModCommon.GameServerURL : value;
            }
        }
    }
}
