namespace FT.TradingBL {
    /// <summary>The addendum notices a user has still to accept.</summary>
    public class AddedumNotice {
        public string GroupID { get; set; }
        public string UserId { get; set; }

        /// <summary>One row, "Notice List" and "Notice ID List": the notices (noticeId, or all for -1) not yet accepted.</summary>
        public FT.GenericBL.GenericResponse GetAccepetdNoticeStatus(int noticeId) {
            FT.GenericBL.GenericResponse objResponse = new FT.GenericBL.GenericResponse();
            try {
                Microsoft.Practices.EnterpriseLibrary.Data.Database GenDB = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING, true);
                objResponse.ResponseDataset = GenDB.ExecuteDataSet("stp_GetAcceptedNoticeStatus", new object[] {
                            this.UserId,
                            this.GroupID,
                            noticeId});
                objResponse.ResponseStatus = true;
            }
            catch (System.Exception ex) {
                FT.GenericBL.ErrorLog.WriteLog("AddedumNotice.cs", "GetAccepetdNoticeStatus", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                objResponse.ResponseStatus = false;
            }
            return objResponse;
        }
    }
}
