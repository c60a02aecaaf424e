/*
 * Walks a client session end to end: log in, list the mandates and register the first, create a
 * directory, upload each named file into it, list what that directory holds, and log out. Every
 * proxy is built from the connection string in Args[0]. The session id from login goes into each
 * later call, so login must come first and logout last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using com.galnotia.sw.client.proxy.standard.core.system;
using com.galnotia.sw.client.proxy.standard.local.morpheus;
using com.galnotia.sw.model.client.system;

namespace com.galnotia.sw.example {
    public class Program {

        #region commands

        public static async Task<int> Main(string[] Args) {
            // Paths start at the fourth argument, so fewer than four means no file is given. The
            // exit code is 2 for wrong usage, 1 for a failed login and 0 on success.
            if(Args.Length < 4) {
                Console.WriteLine("Usage: example CONNECTIONSTRING USER PASSWORD FILE...");
                return 2;
            }

            Session Session = new Session(Args[0]);
            Guid SessionId = await Session.LoginAsync(new Credential { UserName = Args[1], Password = Args[2] });
            if(SessionId == Guid.Empty) {
                Console.WriteLine("Login failed.");
                return 1;
            }

            List<Mandate> Mandates = await Session.GetMandateAsync(SessionId);
            foreach(Mandate Mandate in Mandates) Console.WriteLine("Mandate {0}: {1}", Mandate.Id, Mandate.Name);
            await Session.RegisterMandateAsync(SessionId, Mandates[0].Id);

            // The model type and the proxy type are both named Directory, hence the qualified
            // model name. Its fresh Id links the uploads to the final filter.
            model.local.morpheus.Directory Directory = new model.local.morpheus.Directory { Id = Guid.NewGuid() };
            await new Directory(Args[0]).AddAsync(SessionId, Directory);

            Dox Dox = new Dox(Args[0]);
            foreach(string Path in Args.Skip(3))
                await Dox.UploadFileAsync(SessionId, System.IO.File.ReadAllBytes(Path), System.IO.Path.GetFileName(Path), new model.local.morpheus.DoxInput { DirectoryId = Directory.Id });

            foreach(model.local.morpheus.Dox Uploaded in await Dox.GetAsync(SessionId, x => x.DirectoryId == Directory.Id))
                Console.WriteLine("{0}: {1} bytes", Uploaded.FileName, Uploaded.Size);

            await Session.LogoutAsync(SessionId);
            return 0;
        }

        #endregion //commands
    }
}
