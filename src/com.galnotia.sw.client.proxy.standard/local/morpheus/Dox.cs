/*
 * Proxy for Dox entities that adds a file upload to the inherited CRUD calls.
 */
using System;
using System.Threading.Tasks;
using com.galnotia.sw.model.local.morpheus;

namespace com.galnotia.sw.client.proxy.standard.local.morpheus {
    public class Dox : BaseProxy<model.local.morpheus.Dox> {
        #region constructors

        public Dox(string ConnectionString) : base(ConnectionString) { }

        #endregion //constructors

        #region abstract

        public override string AppUrl => "sw/local/morpheus/dox";

        #endregion //abstract

        #region properties



        #endregion //properties

        #region commands

        /// <summary>
        /// Posts the file as multipart to {BaseUrl}/{session}/{AppUrl}/upload/file and returns the
        /// Dox the server sends back, or null on a non-200 reply, an empty file, a blank file name
        /// or any exception.
        /// </summary>
        public async Task<model.local.morpheus.Dox> UploadFileAsync(Guid SessionId, byte[] Data, string DataFileName, DoxInput DoxInput = null) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/upload/file", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;

                if(DoxInput == null)
                    return await DoHttpPostFileAsync<model.local.morpheus.Dox>(Url, Data, DataFileName);

                // A given DoxInput is sent as a JSON form part named "DoxInput"; without it only
                // the name part and the file part are sent.
                return await DoHttpPostFileAsync<model.local.morpheus.Dox>(Url, Data, DataFileName, DoxInput, "DoxInput");
            }
            catch(Exception ex) {
                return null;
            }
            finally {
            }
        }

        #endregion //commands
    }
}
