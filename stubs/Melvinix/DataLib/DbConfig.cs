// Stand-in for the Melvinix ERP's MelvinixDataLib.DbConfig: where the ERP keeps its database connection string.
using System;
using System.Configuration;

namespace MelvinixDataLib
{
    public static class DbConfig
    {
        /// <summary>
        /// The environment variable PRITEMEX_DB, else the running program's App.config: connection string "Main",
        /// else appSettings "Main". Throws when none is set.
        /// </summary>
        public static string MainConnectionString
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("PRITEMEX_DB");
                if (string.IsNullOrWhiteSpace(value)) value = ConfigurationManager.ConnectionStrings["Main"]?.ConnectionString;
                if (string.IsNullOrWhiteSpace(value)) value = ConfigurationManager.AppSettings["Main"];
                if (string.IsNullOrWhiteSpace(value))
                    throw new InvalidOperationException("No database: set PRITEMEX_DB or the \"Main\" connection string in App.config.");
                return value;
            }
        }
    }
}
