/*
 * Implements a generic REST client for one entity type. Each public CRUD method builds a URL from
 * the server address, the session id and the subclass's AppUrl, then passes it to one of four HTTP
 * helpers. The helpers send a GET, a JSON POST or a multipart POST, count only status 200 as
 * success, and deserialize the reply with Newtonsoft.Json. Errors do not reach the caller as
 * exceptions: every method catches all of them and returns null, default or false. A subclass only
 * supplies AppUrl, and the server address comes from the connection string given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using com.galnotia.sw.client.proxy.standard.data;
using com.galnotia.sw.core.system.linq.expressions.expression;
using com.galnotia.sw.model;
using com.galnotia.sw.model.core.data;
using Newtonsoft.Json;

namespace com.galnotia.sw.client.proxy.standard {
    /// <summary>
    /// T must be a BaseClass with a parameterless constructor; because it is a class type,
    /// default(T) is null, so single-entity reads report failure with null.
    /// </summary>
    public abstract class BaseProxy<T> : IBaseProxy<T> where T : BaseClass, new() {

        #region abstract

        /// <summary>
        /// Route segment of the entity, placed after the session id in every URL; e.g.
        /// "sw/core/system/language" gives {BaseUrl}/{session}/sw/core/system/language/get/all.
        /// </summary>
        public abstract string AppUrl { get; }

        #endregion //abstract

        #region variables

        /// <summary>
        /// Content type set on every JSON request body so that the server reads the body as JSON.
        /// </summary>
        public const string MEDIA_TYPE_HEADER_JSON = "application/json";
        /// <summary>
        /// Guid format "D": 32 hex digits in 8-4-4-4-12 groups joined by hyphens, with no braces,
        /// as used in the URL paths.
        /// </summary>
        public const string STRING_GUID_FORMAT = "D";
        /// <summary>
        /// Server root that prefixes every URL; a trailing slash here would give a double slash in
        /// each path.
        /// </summary>
        protected string BaseUrl = string.Empty;

        #endregion //variables

        #region constructors

        protected BaseProxy(string ConnectionString) {
            BaseUrl = ConnectionStringParser.GetValue(ConnectionString, "server");
        }

        #endregion //constructors

        #region private

        /// <summary>
        /// Sends a GET and deserializes the JSON body into TE; returns default(TE) for any status
        /// other than 200 (201 and 204 included) and for any network or JSON exception.
        /// </summary>
        public async Task<TE> DoHttpGetAsync<TE>(string Url) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {
                    HttpResponseMessage Result = await HttpClient.GetAsync(Url);

                    if(Result.StatusCode != HttpStatusCode.OK) return default(TE);
                    string stringResult = await Result.Content.ReadAsStringAsync();

                    // A body holding the JSON literal null also ends up as default(TE).
                    return JsonConvert.DeserializeObject<TE>(stringResult);
                }
            }
            catch(Exception ex) {
                return default(TE);
            }
            finally {
            }
        }

        /// <summary>
        /// POSTs Data as JSON and reports only whether the status was exactly 200; the response
        /// body is never read.
        /// </summary>
        public async Task<bool> DoHttpPostBooleanAsync(string Url, object Data) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {

                    if(Data == null) {
                        // With no payload the request has no content, which is how the id-based
                        // and all-based remove calls use it.
                        HttpResponseMessage Result = await HttpClient.PostAsync(Url, null);

                        return (Result.StatusCode == HttpStatusCode.OK ? true : false);
                    }


                    // Newtonsoft serializes the runtime type of Data, so an IEnumerable<T> is sent
                    // as a JSON array.
                    string StringEntity = JsonConvert.SerializeObject(Data);
                    using(StringContent StringContent = new StringContent(StringEntity)) {
                        StringContent.Headers.ContentType = new MediaTypeHeaderValue(MEDIA_TYPE_HEADER_JSON);

                        HttpResponseMessage Result = await HttpClient.PostAsync(Url, StringContent);

                        return (Result.StatusCode == HttpStatusCode.OK ? true : false);
                    }
                }
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        /// <summary>
        /// Builds the same requests as DoHttpPostBooleanAsync, but on a 200 reply it deserializes
        /// the body into TE; other statuses and any exception give default(TE).
        /// </summary>
        public async Task<TE> DoHttpPostGenericAsync<TE>(string Url, object Data) {
            try {
                using(HttpClient HttpClient = new HttpClient()) {

                    // A null payload is posted with no content, and the result is still read from
                    // the reply body.
                    if(Data == null) {
                        HttpResponseMessage Result = await HttpClient.PostAsync(Url, null);

                        if(Result.StatusCode != HttpStatusCode.OK) return default(TE);
                        string ResultContent = await Result.Content.ReadAsStringAsync();

                        return JsonConvert.DeserializeObject<TE>(ResultContent);
                    }

                    string StringEntity = JsonConvert.SerializeObject(Data);
                    using(StringContent StringContent = new StringContent(StringEntity)) {
                        StringContent.Headers.ContentType = new MediaTypeHeaderValue(MEDIA_TYPE_HEADER_JSON);

                        HttpResponseMessage Result = await HttpClient.PostAsync(Url, StringContent);

                        if(Result.StatusCode != HttpStatusCode.OK) return default(TE);
                        string ResultContent = await Result.Content.ReadAsStringAsync();

                        return JsonConvert.DeserializeObject<TE>(ResultContent);
                    }
                }
            }
            catch(Exception ex) {
                return default(TE);
            }
            finally {
            }
        }

        /// <summary>
        /// Uploads one file as multipart/form-data and deserializes the 200 reply into TE; Data is
        /// added as an extra JSON part only when DataName gives it a name.
        /// </summary>
        public async Task<TE> DoHttpPostFileAsync<TE>(string Url, byte[] DataFile, string DataFileName, object Data = null, string DataName = "") {
            try {
                using(HttpClient HttpClient = new HttpClient()) {

                    // Rejects a null or zero-length file, or a blank file name, before any request
                    // is sent, returning default(TE).
                    if(DataFile == null || DataFile?.Length == 0 || String.IsNullOrWhiteSpace(DataFileName)) return default(TE);


                    using(MultipartFormDataContent MultipartFormDataContent = new MultipartFormDataContent()) {

                        // Part "FileName" carries the name as plain text, separate from the file
                        // part's own filename.
                        MultipartFormDataContent.Add(new StringContent(DataFileName), "FileName");
                        // Part "File" carries the raw bytes; the third argument sets its
                        // Content-Disposition filename.
                        MultipartFormDataContent.Add(new ByteArrayContent(DataFile), "File", DataFileName);

                        // Needs both a non-null Data and a non-blank DataName; a payload without a
                        // name is left out without notice.
                        if(Data != null && !String.IsNullOrWhiteSpace(DataName))
                            MultipartFormDataContent.Add(new StringContent(JsonConvert.SerializeObject(Data)), DataName);


                        HttpResponseMessage Result = await HttpClient.PostAsync(Url, MultipartFormDataContent);

                        if(Result.StatusCode != HttpStatusCode.OK) return default(TE);
                        string ResultContent = await Result.Content.ReadAsStringAsync();

                        return JsonConvert.DeserializeObject<TE>(ResultContent);
                    }
                }
            }
            catch(Exception ex) {
                return default(TE);
            }
            finally {
            }
        }

        #endregion //private

        #region IBaseProxy<T>

        /// <summary>
        /// Fetches every entity with GET {BaseUrl}/{session}/{AppUrl}/get/all; returns null when
        /// the call fails.
        /// </summary>
        public virtual async Task<IList<T>> GetAllAsync(Guid SessionId) {
            try {
                // new Uri(...).AbsoluteUri parses and escapes the built string; a string it cannot
                // parse throws, and the catch turns that into null.
                string Url = new Uri(string.Format("{0}/{1}/{2}/get/all", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpGetAsync<IList<T>>(Url);
            }
            catch(Exception ex) {
                return null;
            }
            finally {
            }
        }

        public virtual async Task<T> GetByIdAsync(Guid SessionId, Guid Id) {
            try {
                // The entity id is placed in the path in the same "D" format as the session id.
                string Url = new Uri(string.Format("{0}/{1}/{2}/get/{3}", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl, Id.ToString(STRING_GUID_FORMAT))).AbsoluteUri;
                return await DoHttpGetAsync<T>(Url);
            }
            catch(Exception ex) {
                return default(T);
            }
            finally {
            }
        }

        public virtual async Task<IList<T>> GetAsync(Guid SessionId, Expression Expression) {
            try {
                // A null expression, or one with a blank ExpressionString, is refused here and
                // returns null without sending a request.
                if(Expression == null) return null;
                if(String.IsNullOrWhiteSpace(Expression.ExpressionString)) return null;

                string Url = new Uri(string.Format("{0}/{1}/{2}/get", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                // The Expression object itself is the POST body, and the reply is read as a list
                // of T.
                return await DoHttpPostGenericAsync<IList<T>>(Url, Expression);
            }
            catch(Exception ex) {
                return null;
            }
            finally {
            }
        }

        /// <summary>
        /// Overload for a LINQ predicate: Converter.SerializeAsync turns it into a string, which is
        /// wrapped in a new Expression tagged ExpressionType.GenericString and posted to the same
        /// get route.
        /// </summary>
        public virtual async Task<IList<T>> GetAsync(Guid SessionId, System.Linq.Expressions.Expression<Func<T, bool>> Expression) {
            try {
                if(Expression == null) return null;

                string ExpressionString = await Converter.SerializeAsync(Expression);

                // A blank serialized string stops here with null, as in the other overload.
                if(String.IsNullOrWhiteSpace(ExpressionString)) return null;

                string Url = new Uri(string.Format("{0}/{1}/{2}/get", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostGenericAsync<IList<T>>(Url, new model.core.data.Expression { ExpressionString = ExpressionString, Type = ExpressionType.GenericString });
            }
            catch(Exception ex) {
                return null;
            }
            finally {
            }
        }

        public virtual async Task<T> GetOneAsync(Guid SessionId, Expression Expression) {
            try {
                if(Expression == null) return default(T);
                if(String.IsNullOrWhiteSpace(Expression.ExpressionString)) return default(T);

                // Makes the same checks as GetAsync, but the get/one route returns a single T or
                // null.
                string Url = new Uri(string.Format("{0}/{1}/{2}/get/one", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostGenericAsync<T>(Url, Expression);
            }
            catch(Exception ex) {
                return default(T);
            }
            finally {
            }
        }

        public virtual async Task<object> GetQueryAsync(Guid SessionId, Expression Expression) {
            try {
                if(Expression == null) return null;
                if(String.IsNullOrWhiteSpace(Expression.ExpressionString)) return null;

                string Url = new Uri(string.Format("{0}/{1}/{2}/get/query", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                // Because the target type is object, Newtonsoft returns a JToken such as JObject
                // or JArray for structured JSON, or a plain value for a JSON primitive.
                return await DoHttpPostGenericAsync<object>(Url, Expression);
            }
            catch(Exception ex) {
                return null;
            }
            finally {
            }
        }

        public virtual async Task<bool> AddAsync(Guid SessionId, T Entity) {
            try {
                // POSTs the entity as JSON to .../add; returns true only on status 200.
                string Url = new Uri(string.Format("{0}/{1}/{2}/add", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostBooleanAsync(Url, Entity);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        /// <summary>
        /// Sends the whole sequence as one JSON array in a single request to .../add/range.
        /// </summary>
        public virtual async Task<bool> AddRangeAsync(Guid SessionId, IEnumerable<T> Entitys) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/add/range", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostBooleanAsync(Url, Entitys);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        public virtual async Task<bool> RemoveAsync(Guid SessionId, Expression Expression) {
            try {
                // A null or blank expression returns false without contacting the server.
                if(Expression == null) return false;
                if(String.IsNullOrWhiteSpace(Expression.ExpressionString)) return false;

                string Url = new Uri(string.Format("{0}/{1}/{2}/remove", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostBooleanAsync(Url, Expression);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        public virtual async Task<bool> RemoveByIdAsync(Guid SessionId, Guid Id) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/remove/{3}", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl, Id.ToString(STRING_GUID_FORMAT))).AbsoluteUri;
                // The id travels only in the path, so the POST has no body.
                return await DoHttpPostBooleanAsync(Url, null);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        /// <summary>
        /// Sends the entities as one JSON array to .../remove/range.
        /// </summary>
        public virtual async Task<bool> RemoveRangeAsync(Guid SessionId, IEnumerable<T> Entitys) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/remove/range", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostBooleanAsync(Url, Entitys);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        public virtual async Task<bool> RemoveAllAsync(Guid SessionId) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/remove/all", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                // Posts with no body; a 200 reply gives true.
                return await DoHttpPostBooleanAsync(Url, null);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        /// <summary>
        /// POSTs the entity as JSON to .../update; returns true only on status 200.
        /// </summary>
        public virtual async Task<bool> UpdateAsync(Guid SessionId, T Entity) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/update", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostBooleanAsync(Url, Entity);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        /// <summary>
        /// Sends the sequence as one JSON array to .../update/range.
        /// </summary>
        public virtual async Task<bool> UpdateRangeAsync(Guid SessionId, IEnumerable<T> Entitys) {
            try {
                string Url = new Uri(string.Format("{0}/{1}/{2}/update/range", BaseUrl, SessionId.ToString(STRING_GUID_FORMAT), AppUrl)).AbsoluteUri;
                return await DoHttpPostBooleanAsync(Url, Entitys);
            }
            catch(Exception ex) {
                return false;
            }
            finally {
            }
        }

        #endregion //IBaseProxy<T>

        #region commands

        #endregion //commands
    }
}
