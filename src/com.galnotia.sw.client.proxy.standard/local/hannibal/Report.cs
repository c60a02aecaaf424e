/*
 * Binds the hannibal Report model to the generic REST proxy; all CRUD calls come from BaseProxy.
 */
using com.galnotia.sw.model.local.hannibal;

namespace com.galnotia.sw.client.proxy.standard.local.hannibal {
    public class Report : BaseProxy<model.local.hannibal.Report> {
        #region constructors

        public Report(string ConnectionString) : base(ConnectionString) { }

        #endregion //constructors

        #region abstract

        /// <summary>
        /// Route segment placed after the session id in each request URL.
        /// </summary>
        public override string AppUrl => "sw/local/hannibal/report";

        #endregion //abstract

        #region properties



        #endregion //properties

        #region commands



        #endregion //commands
    }
}
