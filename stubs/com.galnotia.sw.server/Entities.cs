// Stand-in for the maker's sw server: the entity routes of BaseProxy, on an in-memory store per model type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using com.galnotia.sw.model;
using com.galnotia.sw.model.core.data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace com.galnotia.sw.server {
    public static class Entities {

        #region commands

        public static List<T> Map<T>(RouteGroupBuilder Group) where T : BaseClass {
            List<T> Store = new List<T>();

            Group.MapGet("get/all", () => Run(Store, () => Results.Ok(Store.ToList())));
            Group.MapGet("get/{id:guid}", (Guid Id) => Run(Store, () => Store.Find(x => x.Id == Id) is T Entity ? Results.Ok(Entity) : Results.NotFound()));
            Group.MapPost("get", (Expression Expression) => Select(Store, Expression, Found => Results.Ok(Found)));
            Group.MapPost("get/one", (Expression Expression) => Select(Store, Expression, Found => Found.Count == 0 ? Results.NotFound() : Results.Ok(Found[0])));
            Group.MapPost("get/query", (Expression Expression) => Run(Store, () => Results.Ok(Store.AsQueryable().Select(Expression.ExpressionString).ToDynamicList())));

            Group.MapPost("add", (T Entity) => Add(Store, new[] { Entity }));
            Group.MapPost("add/range", (List<T> Entitys) => Add(Store, Entitys));
            Group.MapPost("update", (T Entity) => Update(Store, new[] { Entity }));
            Group.MapPost("update/range", (List<T> Entitys) => Update(Store, Entitys));

            Group.MapPost("remove", (Expression Expression) => Select(Store, Expression, Found => {
                Store.RemoveAll(Found.Contains);
                return Results.Ok();
            }));
            Group.MapPost("remove/{id:guid}", (Guid Id) => Remove(Store, new[] { Id }));
            Group.MapPost("remove/range", (List<T> Entitys) => Remove(Store, Entitys.Select(x => x.Id).ToList()));
            Group.MapPost("remove/all", () => Run(Store, () => {
                Store.Clear();
                return Results.Ok();
            }));

            return Store;
        }

        #endregion //commands

        #region private

        private static IResult Run<T>(List<T> Store, Func<IResult> Action) {
            lock(Store) {
                try {
                    return Action();
                }
                catch(Exception ex) {
                    return Results.BadRequest(ex.Message);
                }
                finally {
                }
            }
        }

        private static IResult Select<T>(List<T> Store, Expression Expression, Func<List<T>, IResult> Action) {
            return Run(Store, () => Action(Store.AsQueryable().Where(Expression.ExpressionString).ToList()));
        }

        private static IResult Add<T>(List<T> Store, IList<T> Entitys) where T : BaseClass {
            return Run(Store, () => {
                foreach(T Entity in Entitys.Where(x => x.Id == Guid.Empty)) Entity.Id = Guid.NewGuid();
                if(Entitys.Any(x => Store.Exists(y => y.Id == x.Id))) return Results.Conflict();

                Store.AddRange(Entitys);
                return Results.Ok();
            });
        }

        private static IResult Update<T>(List<T> Store, IList<T> Entitys) where T : BaseClass {
            return Run(Store, () => {
                if(!Entitys.All(x => Store.Exists(y => y.Id == x.Id))) return Results.NotFound();

                foreach(T Entity in Entitys) Store[Store.FindIndex(x => x.Id == Entity.Id)] = Entity;
                return Results.Ok();
            });
        }

        private static IResult Remove<T>(List<T> Store, IList<Guid> Ids) where T : BaseClass {
            return Run(Store, () => {
                if(!Ids.All(x => Store.Exists(y => y.Id == x))) return Results.NotFound();

                Store.RemoveAll(x => Ids.Contains(x.Id));
                return Results.Ok();
            });
        }

        #endregion //private
    }
}
