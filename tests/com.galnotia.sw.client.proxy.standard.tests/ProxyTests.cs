/*
 * Runs the client proxies against the in-process stub server from ServerFixture. It covers login
 * and logout, mandates, add, get, query, update, remove and file upload. The assertions expect a
 * server rejection to show up as false for commands and null for reads, not as an exception. All
 * tests of the class share one server and its stores, so each test uses fresh Ids, directories or
 * names, or a resource no other test fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using com.galnotia.sw.client.proxy.standard.core.system;
using com.galnotia.sw.client.proxy.standard.local.hannibal;
using com.galnotia.sw.client.proxy.standard.local.morpheus;
using com.galnotia.sw.model.client.system;
using com.galnotia.sw.model.core.data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace com.galnotia.sw.client.proxy.standard.tests {
    public class ProxyTests : IClassFixture<ServerFixture> {

        private readonly string ConnectionString;

        public ProxyTests(ServerFixture ServerFixture) {
            ConnectionString = ServerFixture.ConnectionString;
        }

        /// <summary>
        /// The default is the demo user's password; any other is expected to give Guid.Empty rather
        /// than an exception.
        /// </summary>
        private Task<Guid> LoginAsync(string Password = "demo-password") {
            return new Session(ConnectionString).LoginAsync(new Credential { UserName = "demo", Password = Password });
        }

        /// <summary>
        /// Wraps raw Dynamic LINQ text in the model Expression that the query and remove routes
        /// take.
        /// </summary>
        private static Expression Where(string ExpressionString) {
            return new Expression { ExpressionString = ExpressionString, Type = ExpressionType.GenericString };
        }

        [Fact]
        public async Task Login_GivesSession_WrongPasswordFails_LogoutEndsSession() {
            Session Session = new Session(ConnectionString);
            Guid SessionId = await LoginAsync();

            Assert.NotEqual(Guid.Empty, SessionId);
            Assert.Equal(Guid.Empty, await LoginAsync("wrong"));
            // A live session passes the server's session filter, so GetAllAsync gives a list, even
            // an empty one.
            Assert.NotNull(await new Language(ConnectionString).GetAllAsync(SessionId));
            Assert.True(await Session.LogoutAsync(SessionId));
            // After logout the same id gets 401 from each route, read as null here and false
            // below. The refused add stores nothing, which the Language count in AddAndRead relies
            // on.
            Assert.Null(await new Language(ConnectionString).GetAllAsync(SessionId));
            Assert.False(await new Language(ConnectionString).AddAsync(SessionId, new model.core.system.Language()));
            Assert.False(await Session.LogoutAsync(SessionId));
        }

        [Fact]
        public async Task Mandates_ListsBoth_RegistersOnlyTheUsers() {
            Session Session = new Session(ConnectionString);
            Guid SessionId = await LoginAsync();
            List<Mandate> Mandates = await Session.GetMandateAsync(SessionId);

            // Registering a Guid that is not one of the listed mandates gets NotFound, hence
            // false.
            Assert.Equal(new[] { "Head office", "Branch" }, Mandates.Select(x => x.Name));
            Assert.True(await Session.RegisterMandateAsync(SessionId, Mandates[1].Id));
            Assert.False(await Session.RegisterMandateAsync(SessionId, Guid.NewGuid()));
        }

        [Fact]
        public async Task AddAndRead_EachProxyReachesItsOwnResource() {
            Guid SessionId = await LoginAsync();
            Language Language = new Language(ConnectionString);
            model.core.system.Language First = new model.core.system.Language { Id = Guid.NewGuid() };
            model.core.system.Language[] Range = { new model.core.system.Language(), new model.core.system.Language() };

            Assert.True(await Language.AddAsync(SessionId, First));
            // A second add with the same Id is refused as a conflict. The range items have empty
            // Ids, which the server replaces with new ones, so they are added.
            Assert.False(await Language.AddAsync(SessionId, First));
            Assert.True(await Language.AddRangeAsync(SessionId, Range));
            Assert.Equal(First.Id, (await Language.GetByIdAsync(SessionId, First.Id)).Id);
            Assert.Null(await Language.GetByIdAsync(SessionId, Guid.NewGuid()));
            // 3 holds only because no other test stores a Language: First plus the two range
            // items.
            Assert.Equal(3, (await Language.GetAllAsync(SessionId)).Count);
            Assert.True(await new DoxType(ConnectionString).AddAsync(SessionId, new model.local.morpheus.DoxType()));
            // Each resource has its own store, so the Language Id never appears among DoxType
            // items.
            Assert.DoesNotContain(First.Id, (await new DoxType(ConnectionString).GetAllAsync(SessionId)).Select(x => x.Id));
        }

        [Fact]
        public async Task Queries_WithModelExpression() {
            Guid SessionId = await LoginAsync();
            Dox Dox = new Dox(ConnectionString);
            Guid DirectoryId = Guid.NewGuid();
            // Written by hand in the Guid("...") form that Converter gives a Guid. The fresh
            // directory keeps other tests' Dox out of the counts.
            string Filter = string.Format("x => x.DirectoryId == Guid(\"{0}\")", DirectoryId);
            await Dox.AddRangeAsync(SessionId, new[] {
                new model.local.morpheus.Dox { FileName = "q1.txt", Size = 5, DirectoryId = DirectoryId },
                new model.local.morpheus.Dox { FileName = "q2.txt", Size = 50, DirectoryId = DirectoryId }
            });

            Assert.Equal(2, (await Dox.GetAsync(SessionId, Where(Filter))).Count);
            // Only q2.txt (Size 50) passes Size > 10. Nothing passes Size > 100, so the server
            // answers NotFound and GetOneAsync gives null.
            Assert.Equal("q2.txt", (await Dox.GetOneAsync(SessionId, Where(Filter + " && x.Size > 10"))).FileName);
            Assert.Null(await Dox.GetOneAsync(SessionId, Where(Filter + " && x.Size > 100")));
            // get/query runs a Dynamic LINQ Select, so "FileName" projects every stored name. The
            // result arrives as a JSON array, hence the cast, and Contains is used instead of a
            // count because other tests add Dox too.
            Assert.Contains("q1.txt", ((JArray)await Dox.GetQueryAsync(SessionId, Where("FileName"))).Values<string>());
            // Null is expected for an unknown member, a blank filter and an unknown property; the
            // server answers any exception while parsing or running the text with 400.
            Assert.Null(await Dox.GetQueryAsync(SessionId, Where("Unknown")));
            Assert.Null(await Dox.GetAsync(SessionId, Where(" ")));
            Assert.Null(await Dox.GetAsync(SessionId, Where("x => x.Unknown == 1")));
        }

        [Fact]
        public async Task GetAsync_WithLambdaThroughConverter() {
            Guid SessionId = await LoginAsync();
            Dox Dox = new Dox(ConnectionString);
            string FileName = Guid.NewGuid() + ".txt";
            await Dox.AddRangeAsync(SessionId, new[] { new model.local.morpheus.Dox { FileName = FileName }, new model.local.morpheus.Dox { FileName = "other.txt" } });

            // The Guid-based name keeps other tests' Dox from matching, so exactly one item is
            // found.
            IList<model.local.morpheus.Dox> Found = await Dox.GetAsync(SessionId, x => x.FileName == FileName);

            Assert.Equal(FileName, Assert.Single(Found).FileName);
        }

        [Fact]
        public async Task Update_ChangesWhatIsReadBack_UnknownIdFails() {
            Guid SessionId = await LoginAsync();
            Dox Dox = new Dox(ConnectionString);
            model.local.morpheus.Dox[] Items = { new model.local.morpheus.Dox { Id = Guid.NewGuid() }, new model.local.morpheus.Dox { Id = Guid.NewGuid() } };
            await Dox.AddRangeAsync(SessionId, Items);

            // The server replaces the stored item whole, not field by field; the read-back checks
            // the new name.
            Assert.True(await Dox.UpdateAsync(SessionId, new model.local.morpheus.Dox { Id = Items[0].Id, FileName = "one.txt" }));
            Assert.Equal("one.txt", (await Dox.GetByIdAsync(SessionId, Items[0].Id)).FileName);
            Items[0].Size = 1;
            Items[1].Size = 2;
            Assert.True(await Dox.UpdateRangeAsync(SessionId, Items));
            Assert.Equal(2, (await Dox.GetByIdAsync(SessionId, Items[1].Id)).Size);
            // An Id missing from the store fails the whole update with NotFound, hence false.
            Assert.False(await Dox.UpdateAsync(SessionId, new model.local.morpheus.Dox { Id = Guid.NewGuid() }));
        }

        [Fact]
        public async Task Remove_ByExpressionIdRangeAndAll() {
            Guid SessionId = await LoginAsync();
            ItemIndex ItemIndex = new ItemIndex(ConnectionString);
            List<model.core.system.ItemIndex> Items = Enumerable.Range(0, 5).Select(x => new model.core.system.ItemIndex { Id = Guid.NewGuid() }).ToList();
            await ItemIndex.AddRangeAsync(SessionId, Items);

            // Of five items, one is removed by expression, one by Id and two as a range, leaving
            // only Items[4]. No other test uses this store, so GetAll sees exactly that.
            Assert.True(await ItemIndex.RemoveAsync(SessionId, Where(string.Format("x => x.Id == Guid(\"{0}\")", Items[0].Id))));
            Assert.True(await ItemIndex.RemoveByIdAsync(SessionId, Items[1].Id));
            // Removing an Id that is already gone gives NotFound, so false.
            Assert.False(await ItemIndex.RemoveByIdAsync(SessionId, Items[1].Id));
            Assert.True(await ItemIndex.RemoveRangeAsync(SessionId, Items.GetRange(2, 2)));
            Assert.Equal(new[] { Items[4].Id }, (await ItemIndex.GetAllAsync(SessionId)).Select(x => x.Id));
            Assert.True(await ItemIndex.RemoveAllAsync(SessionId));
            Assert.Empty(await ItemIndex.GetAllAsync(SessionId));
        }

        [Fact]
        public async Task UploadFile_ReturnsStoredDox_EmptyFileGivesNull() {
            Guid SessionId = await LoginAsync();
            Dox Dox = new Dox(ConnectionString);
            Guid DirectoryId = Guid.NewGuid();

            // The DoxInput's DirectoryId is copied onto the stored Dox, and without one it stays
            // Guid.Empty; Size is the byte count.
            model.local.morpheus.Dox WithInput = await Dox.UploadFileAsync(SessionId, new byte[] { 1, 2, 3 }, "in.bin", new model.local.morpheus.DoxInput { DirectoryId = DirectoryId });
            model.local.morpheus.Dox WithoutInput = await Dox.UploadFileAsync(SessionId, new byte[] { 1 }, "out.bin");

            Assert.Equal(("in.bin", 3L, DirectoryId), (WithInput.FileName, WithInput.Size, WithInput.DirectoryId));
            Assert.Equal(("out.bin", 1L, Guid.Empty), (WithoutInput.FileName, WithoutInput.Size, WithoutInput.DirectoryId));
            Assert.Equal("in.bin", (await Dox.GetByIdAsync(SessionId, WithInput.Id)).FileName);
            // An empty payload is expected to give null rather than a Dox.
            Assert.Null(await Dox.UploadFileAsync(SessionId, new byte[0], "empty.bin"));
        }
    }
}
