/*
 * Binds the morpheus DoxAttribute model to the generic REST proxy; all CRUD calls come from
 * BaseProxy.
 */
using com.galnotia.sw.model.local.morpheus;

namespace com.galnotia.sw.client.proxy.standard.local.morpheus {
    public class DoxAttribute : BaseProxy<model.local.morpheus.DoxAttribute> {
        #region constructors

        public DoxAttribute(string ConnectionString) : base(ConnectionString) { }

        #endregion //constructors

        #region abstract

        /// <summary>
        /// Route segment placed after the session id in each request URL.
        /// </summary>
        public override string AppUrl => "sw/local/morpheus/doxattribute";

        #endregion //abstract

        #region properties



        #endregion //properties

        #region commands



        #endregion //commands
    }
}
