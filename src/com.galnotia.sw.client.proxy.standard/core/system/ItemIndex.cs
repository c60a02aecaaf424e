/*
 * Binds the ItemIndex model to the generic REST proxy; all CRUD calls come from BaseProxy.
 */
using com.galnotia.sw.model.core.system;

namespace com.galnotia.sw.client.proxy.standard.core.system {
    public class ItemIndex : BaseProxy<model.core.system.ItemIndex> {
        #region constructors

        public ItemIndex(string ConnectionString) : base(ConnectionString) { }

        #endregion //constructors

        #region abstract

        /// <summary>
        /// Route segment placed after the session id in each request URL.
        /// </summary>
        public override string AppUrl => "sw/core/system/itemindex";

        #endregion //abstract

        #region properties



        #endregion //properties

        #region commands



        #endregion //commands
    }
}
