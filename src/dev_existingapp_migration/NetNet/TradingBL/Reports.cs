namespace FT.TradingBL {
    public class Reports {
        /// <summary>The broker's exchange memberships (NSE, BSE, NSE CDS, MCX): exchange id, name, member id, registration no.</summary>
        public static System.Data.DataTable GetBrokerInfo() {
            Microsoft.Practices.EnterpriseLibrary.Data.Database GenDB = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING, true);
            return GenDB.ExecuteDataSet("stp_GetBrokerInfo").Tables[0];
        }
    }
}
