// Stand-in for the maker's sw server: the session routes, for the one user of appsettings.json.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using com.galnotia.sw.model.client.system;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;

namespace com.galnotia.sw.server {
    public class Session {

        #region variables

        private readonly Credential User;
        private readonly List<Mandate> Mandates;
        private readonly ConcurrentDictionary<Guid, Guid> MandateBySession = new ConcurrentDictionary<Guid, Guid>();

        #endregion //variables

        #region constructors

        public Session(IConfiguration Configuration) {
            User = Configuration.GetSection("User").Get<Credential>();
            Mandates = Configuration.GetSection("User:Mandates").Get<List<Mandate>>();
        }

        #endregion //constructors

        #region commands

        public void Map(WebApplication App) {
            RouteGroupBuilder Group = App.MapGroup("sw/core/system/session");

            Group.MapPost("login", (Credential Credential) => {
                if(Credential.UserName != User.UserName || Credential.Password != User.Password) return Results.Unauthorized();

                Guid SessionId = Guid.NewGuid();
                MandateBySession[SessionId] = Guid.Empty;
                return Results.Ok(SessionId);
            });
            Group.MapPost("logout/{session:guid}", (Guid Session) => MandateBySession.TryRemove(Session, out _) ? Results.Ok() : Results.Unauthorized());
            Group.MapGet("get/mandate/{session:guid}", (Guid Session) => MandateBySession.ContainsKey(Session) ? Results.Ok(Mandates) : Results.Unauthorized());
            Group.MapPost("register/mandate/{session:guid}/{mandate:guid}", (Guid Session, Guid Mandate) => {
                if(!MandateBySession.ContainsKey(Session)) return Results.Unauthorized();
                if(!Mandates.Any(x => x.Id == Mandate)) return Results.NotFound();

                MandateBySession[Session] = Mandate;
                return Results.Ok();
            });
        }

        public RouteGroupBuilder MapGroup(WebApplication App, string AppUrl) {
            RouteGroupBuilder Group = App.MapGroup("{session:guid}/" + AppUrl);
            Group.AddEndpointFilter((Context, Next) =>
                Guid.TryParse(Context.HttpContext.Request.RouteValues["session"] as string, out Guid SessionId) && MandateBySession.ContainsKey(SessionId)
                    ? Next(Context) : ValueTask.FromResult<object>(Results.Unauthorized()));
            return Group;
        }

        #endregion //commands
    }
}
