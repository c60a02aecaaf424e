/*
 * Binds the morpheus DoxType model to the generic REST proxy; all CRUD calls come from BaseProxy.
 */
using com.galnotia.sw.model.local.morpheus;

namespace com.galnotia.sw.client.proxy.standard.local.morpheus {
    public class DoxType : BaseProxy<model.local.morpheus.DoxType> {
        #region constructors

        public DoxType(string ConnectionString) : base(ConnectionString) { }

        #endregion //constructors

        #region abstract

        /// <summary>
        /// Route segment placed after the session id in each request URL.
        /// </summary>
        public override string AppUrl => "sw/local/morpheus/doxtype";

        #endregion //abstract

        #region properties



        #endregion //properties

        #region commands



        #endregion //commands
    }
}
