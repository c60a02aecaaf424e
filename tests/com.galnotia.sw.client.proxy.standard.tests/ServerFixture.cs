/*
 * Starts the stub server once per test class on port 0, so the system picks a free port. Tests get
 * a connection string of the form server=URL for the bound address, and disposal stops the server.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace com.galnotia.sw.client.proxy.standard.tests {
    public class ServerFixture : IAsyncLifetime {

        private WebApplication App;

        public string ConnectionString { get; private set; }

        public async Task InitializeAsync() {
            App = server.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await App.StartAsync();
            ConnectionString = "server=" + App.Urls.First();
        }

        public async Task DisposeAsync() {
            await App.DisposeAsync();
        }
    }
}
