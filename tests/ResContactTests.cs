/*
 * Integration tests that drive the contact HTTP API end to end through an in-process test server.
 * xUnit builds a new test-class instance per test, so each test gets a fresh application id, and
 * its two clients are separate users of that application. As a result, list assertions see only
 * the contacts that test created, even though the class fixture shares one database file.
 * Responses are unwrapped through the data member of the JSON envelope. Lookups of absent contacts
 * are expected to answer 200 with null data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using GALREVAN.BaseService.ResContacts.Apis;
using Xunit;

namespace GALREVAN.BaseService.Tests
{
    public class ResContactApiFactory : WebApplicationFactory<Startup>
    {
        /// <summary>
        /// One temporary database file per factory instance, named with a random Guid so separate
        /// factories do not share a file.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), $"rescontacts-{Guid.NewGuid()}.db");

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Overrides the BaseService connection string so the app under test uses that
            // temporary file instead of its configured database.
            builder.ConfigureAppConfiguration(config => config.AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ConnectionStrings:BaseService"] = $"Data Source={_database}"
            }));
        }
    }

    public class ResContactTests : IClassFixture<ResContactApiFactory>
    {
        private const string Url = "v1.0/res-contact";
        private readonly ResContactApiFactory _factory;
        private readonly Guid _applicationId = Guid.NewGuid();
        private readonly HttpClient _owner;
        private readonly HttpClient _other;

        public ResContactTests(ResContactApiFactory factory)
        {
            _factory = factory;
            _owner = Client();
            _other = Client();
        }

        /// <summary>
        /// Each client gets a new random user id. The application id defaults to the test's own,
        /// and passing another one acts as a caller from a different application.
        /// </summary>
        private HttpClient Client(Guid? applicationId = null)
        {
            var client = _factory.CreateClient();
            client.DefaultRequestHeaders.Add("X-User-Id", Guid.NewGuid().ToString());
            client.DefaultRequestHeaders.Add("X-Application-Id", (applicationId ?? _applicationId).ToString());
            return client;
        }

        /// <summary>
        /// Asserts a 200 status, then returns the envelope's data member, which may be a JSON null.
        /// </summary>
        private static async Task<JsonElement> Data(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("data");
        }

        private async Task<string> Create(HttpClient client, object contact) =>
            (await Data(await client.PostAsJsonAsync(Url, contact))).GetProperty("id").GetString();

        private static async Task<JsonElement> Get(HttpClient client, string id) => await Data(await client.GetAsync($"{Url}/{id}"));

        /// <summary>
        /// Lists contacts by GET with the optional query string and returns the names in the order
        /// the page content holds them.
        /// </summary>
        private static async Task<string[]> Names(HttpClient client, string query = "") =>
            (await Data(await client.GetAsync($"{Url}{query}"))).GetProperty("content").EnumerateArray()
                .Select(x => x.GetProperty("name").GetString()).ToArray();

        [Fact]
        public async Task Create_StoresNestedLists()
        {
            // Nested lists sent on create must come back intact on a later read, showing they
            // round-trip through storage.
            var id = await Create(_owner, new
            {
                name = "Ann",
                telephonesObject = new[] { new { type = "work", value = "123" } },
                labelsObjs = new[] { new { name = "friends" } },
                refsObject = new[] { "r1" },
                metadataContentObjs = new[] { new { key = "k", value = "v" } }
            });

            var stored = await Get(_owner, id);
            Assert.Equal("123", stored.GetProperty("telephonesObject")[0].GetProperty("value").GetString());
            Assert.Equal("friends", stored.GetProperty("labelsObjs")[0].GetProperty("name").GetString());
            Assert.Equal("r1", stored.GetProperty("refsObject")[0].GetString());
            Assert.Equal("v", stored.GetProperty("metadataContentObjs")[0].GetProperty("value").GetString());
        }

        [Fact]
        public async Task GetAll_ListsOwnAndSharedContacts()
        {
            await Create(_owner, new { name = "Own" });
            // Only the other user's shared contact should join the owner's own contact in the
            // owner's listing; sorting by name fixes the expected order.
            await Create(_other, new { name = "Shared", isShared = true });
            await Create(_other, new { name = "Private" });

            Assert.Equal(new[] { "Own", "Shared" }, (await Names(_owner, "?sort=name")));
        }

        [Fact]
        public async Task Get_AnswersOnlyTheApplicationsContact()
        {
            var id = await Create(_owner, new { name = "Ann" });

            Assert.Equal("Ann", (await Get(_owner, id)).GetProperty("name").GetString());
            // A client with a different application id gets 200 with null data for the same id,
            // not the contact.
            Assert.Equal(JsonValueKind.Null, (await Get(Client(Guid.NewGuid()), id)).ValueKind);
        }

        [Fact]
        public async Task Update_ReplacesFields()
        {
            var id = await Create(_owner, new { name = "Ann", title = "Dr" });

            await Data(await _owner.PutAsJsonAsync($"{Url}/{id}", new { name = "Bea" }));

            var stored = await Get(_owner, id);
            Assert.Equal("Bea", stored.GetProperty("name").GetString());
            // PUT replaces the whole record, so a field missing from the body, here title, ends up
            // null.
            Assert.Equal(JsonValueKind.Null, stored.GetProperty("title").ValueKind);
        }

        [Fact]
        public async Task PatchUpdate_ChangesOnlyGivenFields()
        {
            var id = await Create(_owner, new { name = "Ann", title = "Dr" });

            // PATCH must keep fields absent from the body, here name, while changing the ones
            // given.
            await Data(await _owner.PatchAsJsonAsync($"{Url}/{id}", new { title = "Prof", isActive = true }));

            var stored = await Get(_owner, id);
            Assert.Equal("Ann", stored.GetProperty("name").GetString());
            Assert.Equal("Prof", stored.GetProperty("title").GetString());
            Assert.True(stored.GetProperty("isActive").GetBoolean());
        }

        [Fact]
        public async Task PatchMany_SharesContacts()
        {
            var id = await Create(_owner, new { name = "Ann" });

            // The bulk patch body is an array of partial objects that each carry an id; sharing
            // the contact makes it appear in the other user's listing.
            await Data(await _owner.PatchAsJsonAsync($"{Url}/many", new[] { new { id, isShared = true } }));

            Assert.Equal(new[] { "Ann" }, await Names(_other));
        }

        [Fact]
        public async Task Delete_RemovesContact()
        {
            var id = await Create(_owner, new { name = "Ann" });

            await Data(await _owner.DeleteAsync($"{Url}/{id}"));

            Assert.Equal(JsonValueKind.Null, (await Get(_owner, id)).ValueKind);
        }

        [Fact]
        public async Task DeleteMany_RemovesListedContacts()
        {
            var ids = new[] { await Create(_owner, new { name = "Ann" }), await Create(_owner, new { name = "Bea" }) };
            await Create(_owner, new { name = "Kept" });

            // Bulk delete is a POST of a bare array of id strings; only the unlisted contact
            // should remain.
            await Data(await _owner.PostAsJsonAsync($"{Url}/delete/many", ids));

            Assert.Equal(new[] { "Kept" }, await Names(_owner));
        }

        [Fact]
        public async Task GetAll_FiltersSortsAndPages()
        {
            await Create(_owner, new { name = "Ann", order = 3, labelsObjs = new[] { new { name = "friends" } } });
            await Create(_owner, new { name = "Bea", order = 1, refsObject = new[] { "r1" } });
            await Create(_owner, new { name = "Cid", order = 2 });

            // With no sort the listing follows Order 1, 2, 3, giving Bea, Cid, Ann.
            Assert.Equal(new[] { "Bea", "Cid", "Ann" }, await Names(_owner));
            Assert.Equal(new[] { "Ann" }, await Names(_owner, "?label=friends"));
            Assert.Equal(new[] { "Bea" }, await Names(_owner, "?reference=r1"));
            Assert.Equal(new[] { "Cid", "Bea", "Ann" }, await Names(_owner, "?sort=-name"));

            // Sorted by name the rows are Ann, Bea, Cid; page 2 of size 2 skips two and leaves
            // only Cid, while totalRecords still counts all three.
            var page = await Data(await _owner.GetAsync($"{Url}?sort=name&page=2&size=2"));
            Assert.Equal(3, page.GetProperty("totalRecords").GetInt32());
            Assert.Equal("Cid", page.GetProperty("content")[0].GetProperty("name").GetString());
        }

        [Theory]
        [InlineData("PUT")]
        [InlineData("PATCH")]
        [InlineData("DELETE")]
        public async Task UnknownId_IsAnsweredNotFound(string method)
        {
            // A body is attached for every method, including DELETE, so only the unknown id varies
            // between the cases.
            var request = new HttpRequestMessage(new HttpMethod(method), $"{Url}/{Guid.NewGuid()}") { Content = JsonContent.Create(new { name = "Ann" }) };

            var response = await _owner.SendAsync(request);

            // A missing contact must give 400 with a ResContactNotFound marker in the body, unlike
            // GET, which answers null data.
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains("ResContactNotFound", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task Create_RejectsNameOverMaximumLength()
        {
            // A 201-character name must be refused with 400.
            var response = await _owner.PostAsJsonAsync(Url, new { name = new string('a', 201) });

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }
    }
}
