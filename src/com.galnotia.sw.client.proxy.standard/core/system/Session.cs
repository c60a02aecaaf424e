/*
 * Handles the session lifecycle on the same server: LoginAsync trades a credential for a session
 * id, which the other calls then use to end the session, register a mandate or list mandates. URLs
 * are built with plain string formatting instead of the Uri class that BaseProxy uses, and GUIDs
 * go through their default ToString, which is the same hyphenated "D" form. Each call opens its
 * own HttpClient, counts only status 200 as success, and turns every exception into a failure
 * value: Guid.Empty, false or null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using com.galnotia.sw.client.proxy.standard.data;
using com.galnotia.sw.model;
using com.galnotia.sw.model.core.system;
using Newtonsoft.Json;

namespace com.galnotia.sw.client.proxy.standard.core.system {
    public class Session {

        #region variables

        private const string MEDIA_TYPE_HEADER_JSON = "application/json";
        private const string STRING_GUID_FORMAT = "D";
        /// <summary>
        /// Server root from the "server" entry of the connection string; it is empty when the
        /// parser finds no such entry.
        /// </summary>
        private string BaseUrl = string.Empty;

        #endregion //variables

        #region constructors

        public Session(string ConnectionString) {
            BaseUrl = ConnectionStringParser.GetValue(ConnectionString, "server");
        }

        #endregion //constructors

        #region commands

        /// <summary>
        /// Posts the credential as JSON and reads the body of a 200 reply as the session id.
        /// </summary>
        public async Task<Guid> LoginAsync(model.client.system.Credential Credential) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {
                    string Url = string.Format("{0}/sw/core/system/session/login", BaseUrl);

                    string StringEntity = JsonConvert.SerializeObject(Credential);
                    using(StringContent StringContent = new StringContent(StringEntity)) {
                        StringContent.Headers.ContentType = new MediaTypeHeaderValue(MEDIA_TYPE_HEADER_JSON);

                        HttpResponseMessage Result = await HttpClient.PostAsync(Url, StringContent);

                        // Guid.Empty is the failure signal both for a non-200 status and for any
                        // exception below.
                        if(Result.StatusCode != HttpStatusCode.OK) return Guid.Empty;

                        string StringGuid = await Result.Content.ReadAsStringAsync();
                        // The id may arrive as a JSON string wrapped in quotes; removing every
                        // double quote lets Guid.Parse accept it, and a body that still is not a
                        // GUID throws into the catch.
                        StringGuid = StringGuid.Replace("\"", "");

                        return Guid.Parse(StringGuid);
                    }
                }
            }
            catch(Exception ex) {
                return Guid.Empty;
            }
            finally {
            }
        }

        public async Task<bool> LogoutAsync(Guid SessionId) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {
                    // Logout posts with no body; the session id appears only in the path.
                    string Url = string.Format("{0}/sw/core/system/session/logout/{1}", BaseUrl, SessionId);

                    HttpResponseMessage Result = await HttpClient.PostAsync(Url, null);

                    if(Result.StatusCode != HttpStatusCode.OK) return false;

                    return true;
                }
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        public async Task<bool> RegisterMandateAsync(Guid SessionId, Guid MandateId) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {
                    // The session id and the mandate id are path segments, in that order.
                    string Url = string.Format("{0}/sw/core/system/session/register/mandate/{1}/{2}", BaseUrl, SessionId, MandateId);

                    HttpResponseMessage Result = await HttpClient.PostAsync(Url, null);

                    if(Result.StatusCode != HttpStatusCode.OK) return false;

                    return true;
                }
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        public async Task<List<model.client.system.Mandate>> GetMandateAsync(Guid SessionId) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {
                    string Url = string.Format("{0}/sw/core/system/session/get/mandate/{1}", BaseUrl, SessionId);

                    HttpResponseMessage Result = await HttpClient.GetAsync(Url);

                    // Only a 200 reply is deserialized; any other status and any exception both
                    // return null.
                    if(Result.StatusCode == HttpStatusCode.OK) {
                        string StringJson = await Result.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<List<model.client.system.Mandate>>(StringJson);
                    }

                    return null;
                }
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
