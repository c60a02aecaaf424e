/*
 * Declares the session-scoped CRUD contract for one entity type: every call takes the session id
 * first, reads return an entity, a list or an untyped query result, and writes report success as a
 * bool; BaseProxy implements each call over HTTP.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using com.galnotia.sw.model;
using com.galnotia.sw.model.core.data;

namespace com.galnotia.sw.client.proxy.standard {
    public interface IBaseProxy<T> where T : BaseClass, new() {

        #region GET

        Task<T> GetByIdAsync(System.Guid SessionId, System.Guid Id);
        Task<IList<T>> GetAllAsync(System.Guid SessionId);
        /// <summary>
        /// Expression-based reads and removes take the model Expression, whose ExpressionString
        /// carries the query.
        /// </summary>
        Task<IList<T>> GetAsync(System.Guid SessionId, Expression Expression);
        Task<T> GetOneAsync(System.Guid SessionId, Expression Expression);
        Task<object> GetQueryAsync(System.Guid SessionId, Expression Expression);

        #endregion //GET

        #region ADD

        Task<bool> AddAsync(System.Guid SessionId, T Entity);
        Task<bool> AddRangeAsync(System.Guid SessionId, IEnumerable<T> Entitys);

        #endregion //ADD

        #region REMOVE

        Task<bool> RemoveAsync(System.Guid SessionId, Expression Expression);
        Task<bool> RemoveByIdAsync(System.Guid SessionId, System.Guid Id);
        Task<bool> RemoveRangeAsync(System.Guid SessionId, IEnumerable<T> Entitys);
        Task<bool> RemoveAllAsync(System.Guid SessionId);

        #endregion //REMOVE

        #region UPDATE

        Task<bool> UpdateAsync(System.Guid SessionId, T Entity);
        Task<bool> UpdateRangeAsync(System.Guid SessionId, IEnumerable<T> Entitys);

        #endregion //UPDATE

    }
}
