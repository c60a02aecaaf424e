// Stand-in for the maker's sw server: its start, and the routes of every proxy on one in-memory store each.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using com.galnotia.sw.model.core.system;
using com.galnotia.sw.model.local.hannibal;
using com.galnotia.sw.model.local.morpheus;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace com.galnotia.sw.server {
    public class Program {

        #region commands

        public static void Main(string[] Args) {
            Build(Args).Run();
        }

        public static WebApplication Build(string[] Args) {
            WebApplication App = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Args, ContentRootPath = AppContext.BaseDirectory }).Build();
            Session Session = new Session(App.Configuration);
            Session.Map(App);

            Entities.Map<ItemIndex>(Session.MapGroup(App, "sw/core/system/itemindex"));
            Entities.Map<Language>(Session.MapGroup(App, "sw/core/system/language"));
            Entities.Map<Report>(Session.MapGroup(App, "sw/local/hannibal/report"));
            Entities.Map<Directory>(Session.MapGroup(App, "sw/local/morpheus/directory"));
            Entities.Map<DoxAttribute>(Session.MapGroup(App, "sw/local/morpheus/doxattribute"));
            Entities.Map<DoxIndex>(Session.MapGroup(App, "sw/local/morpheus/doxindex"));
            Entities.Map<DoxQueued>(Session.MapGroup(App, "sw/local/morpheus/doxqueued"));
            Entities.Map<DoxType>(Session.MapGroup(App, "sw/local/morpheus/doxtype"));

            RouteGroupBuilder DoxGroup = Session.MapGroup(App, "sw/local/morpheus/dox");
            List<Dox> DoxStore = Entities.Map<Dox>(DoxGroup);
            DoxGroup.MapPost("upload/file", (HttpRequest Request) => UploadFileAsync(DoxStore, Request));

            return App;
        }

        #endregion //commands

        #region private

        private static async Task<IResult> UploadFileAsync(List<Dox> Store, HttpRequest Request) {
            if(!Request.HasFormContentType) return Results.BadRequest();

            IFormCollection Form = await Request.ReadFormAsync();
            IFormFile File = Form.Files["File"];
            if(File == null) return Results.BadRequest();

            string Input = Form["DoxInput"];
            DoxInput DoxInput = string.IsNullOrEmpty(Input) ? new DoxInput() : JsonSerializer.Deserialize<DoxInput>(Input);
            Dox Dox = new Dox { Id = Guid.NewGuid(), FileName = Form["FileName"], Size = File.Length, DirectoryId = DoxInput.DirectoryId };

            lock(Store) Store.Add(Dox);
            return Results.Ok(Dox);
        }

        #endregion //private
    }
}
