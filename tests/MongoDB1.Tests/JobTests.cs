/*
 * Drives the main window the way its controls would, without showing it: Get reads the form's
 * private fields and Click calls its private handlers by reflection. A MongoClient on the same
 * port seeds and checks data directly on the server. The static constructor starts the in-memory
 * server in this process once, so every test here and in RuleTests shares one server and its
 * databases, and each test keeps to database names of its own. The assembly attribute runs the
 * tests one at a time, so the shared server and the Out.data file are never used by two tests at
 * once. Helpers build state in order: Connected first, then Opened or Made, since a database must
 * be chosen before a collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MongoDB1.Tests
{
    /// <summary>
    /// The jobs of the main window, each through the handler that its control calls, against the
    /// stand-in server from stubs/ on a port of the tests' own. Needs a display (xvfb-run) and LANG=ru_RU.UTF-8.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Port 27117 is apart from the 27017 default of MongoServer's Main, so the tests reach
        /// their own server even when another one listens on the default port.
        /// </summary>
        internal const string ConnectionString = "mongodb://127.0.0.1:27117/?safe=true";
        internal static readonly MongoClient Server;

        static JobTests()
        {
            // Start returns once the listeners are up, and its accept threads are background
            // threads, so they end with the test process.
            MongoServer.Server.Start(27117);
            Server = new MongoClient(ConnectionString);
        }

        internal static T Get<T>(Form1 form, string field)
        {
            // A field name that Form1 lacks gives null from GetField and then a
            // NullReferenceException here; a field of another type fails the cast with
            // InvalidCastException.
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        internal static void Click(Form1 form, string handler)
        {
            // The form itself is passed as sender with EventArgs.Empty, as the EventHandler
            // signature needs; an exception thrown inside the handler arrives wrapped in
            // TargetInvocationException.
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        internal static Form1 Connected()
        {
            var form = new Form1();
            // The connection string is set before the click so the handler connects to the test
            // server.
            Get<TextBox>(form, "tbConString").Text = ConnectionString;
            Click(form, "btMakeSession_Click");
            return form;
        }

        /// <summary>Connected, with database db opened through "Открыть БД".</summary>
        static Form1 Opened(string db)
        {
            Form1 form = Connected();
            // Choosing the item by value needs cbListBD to list db already, which Connected fills
            // from the server's databases, so Seed must run before Opened.
            Get<ComboBox>(form, "cbListBD").SelectedItem = db;
            Click(form, "btOpenDb_Click");
            return form;
        }

        /// <summary>Connected, with database db and collection coll made in the window.</summary>
        internal static Form1 Made(string db, string coll)
        {
            Form1 form = Connected();
            // The database is made before the collection, since
            // DropDatabase_RemovesItFromServerAndSession shows that making a collection does
            // nothing while no database is selected.
            Get<TextBox>(form, "tbNewDb").Text = db;
            Click(form, "btCreateDB_Click");
            Get<TextBox>(form, "tbNewColl").Text = coll;
            Click(form, "btMakeColl_Click");
            return form;
        }

        internal static string Out(Form1 form)
        {
            return Get<TextBox>(form, "tbOUT").Text;
        }

        static List<string> Items(Form1 form, string comboBox)
        {
            return Get<ComboBox>(form, comboBox).Items.Cast<string>().ToList();
        }

        internal static List<BsonDocument> Documents(string db, string coll)
        {
            return Server.GetDatabase(db).GetCollection<BsonDocument>(coll).Find(new BsonDocument()).ToList();
        }

        /// <summary>
        /// Some handlers leave their write running; waits for it up to 5 s, pumping the window's
        /// messages as the program's message loop would, since the write may go on there.
        /// </summary>
        internal static void WaitFor(Func<bool> done)
        {
            // 50 tries 100 ms apart give the 5 s. The sleep sits in the loop's step, so it follows
            // each failed check. After the last try the method just returns, leaving the caller's
            // next assertion to fail.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
            {
                Application.DoEvents();
                try
                {
                    // A check that reads a file not yet written throws FileNotFoundException, an
                    // IOException, and counts as not done; any other exception ends the wait and
                    // fails the test.
                    if (done())
                        return;
                }
                catch (IOException)
                {
                }
            }
        }

        static void Seed(string db, params string[] colls)
        {
            // Each collection gets two documents, {n: 1} then {n: 2}, with _ids added by the
            // driver; the insert also creates the database and collection on the server.
            foreach (string coll in colls)
                Server.GetDatabase(db).GetCollection<BsonDocument>(coll).InsertMany(new[] { new BsonDocument("n", 1), new BsonDocument("n", 2) });
        }

        static List<string> Collections(string db)
        {
            return Server.GetDatabase(db).ListCollectionNames().ToList();
        }

        [Fact]
        public void Start_ShowsDefaultConnectionString()
        {
            using (var form = new Form1())
            {
                // Load is raised only when a window is first shown, so the test calls its handler
                // itself.
                Click(form, "Form1_Load");
                Assert.Equal("mongodb://localhost/?safe=true", Get<TextBox>(form, "tbConString").Text);
            }
        }

        [Fact]
        public void Connect_ListsDatabasesAndSelectsLast()
        {
            Seed("jobconnect", "docs");
            using (Form1 form = Connected())
            {
                Assert.Contains("Успешное соединение с Сервером: " + ConnectionString, Out(form));
                Assert.Contains("БД: jobconnect\r\n", Out(form));
                List<string> names = Items(form, "cbListBD");
                // The combo box must hold exactly the server's database names in the server's
                // order, not just contain the seeded one.
                Assert.Equal(Server.ListDatabaseNames().ToList(), names);
                // With N names the selected index must be N - 1, the last entry.
                Assert.Equal(names.Count - 1, Get<ComboBox>(form, "cbListBD").SelectedIndex);
                Assert.True(Get<Panel>(form, "panel1").Enabled);
            }
        }

        [Fact]
        public void OpenDatabase_ListsCollectionsAndSelectsFirst()
        {
            Seed("jobopen", "a", "b");
            using (Form1 form = Opened("jobopen"))
            {
                // Collections come in the server's sorted order, and the first one, a, is selected
                // and reported.
                Assert.Equal(new[] { "a", "b" }, Items(form, "cbListColl"));
                Assert.Equal(0, Get<ComboBox>(form, "cbListColl").SelectedIndex);
                Assert.Contains("Выбрана БД: 'jobopen'", Out(form));
                Assert.Contains("Выбрана коллекция: 'a'", Out(form));
                Assert.True(Get<Panel>(form, "panel2").Enabled);
            }

            // A mixed-case database and collection made outside the window open with their names
            // unchanged, unlike names typed into the window, which RuleTests shows are lowercased.
            Seed("JobOpenCase", "Items");
            using (Form1 form = Opened("JobOpenCase"))
                Assert.Equal(new[] { "Items" }, Items(form, "cbListColl"));
        }

        [Fact]
        public void CreateDatabase_AddsAndSelectsIt()
        {
            using (Form1 form = Connected())
            {
                Get<TextBox>(form, "tbNewDb").Text = "jobcreate";
                Click(form, "btCreateDB_Click");
                Assert.Equal("jobcreate", Get<ComboBox>(form, "cbListBD").SelectedItem);
                Assert.Equal("jobcreate", Get<MongoSession>(form, "Session").SelectedDb);
                Assert.True(Get<Panel>(form, "panel2").Enabled);
            }
        }

        [Fact]
        public void DropDatabase_RemovesItFromServerAndSession()
        {
            Seed("jobdropdb", "docs");
            using (Form1 form = Opened("jobdropdb"))
            {
                MongoSession session = Get<MongoSession>(form, "Session");
                Assert.True(session.DropDataBase("jobdropdb"));
                Assert.DoesNotContain("jobdropdb", Server.ListDatabaseNames().ToList());
                Assert.DoesNotContain(session.DbList, x => x["name"] == "jobdropdb");

                // With no database selected, opening the dropped one and making a collection do nothing.
                Click(form, "btOpenDb_Click");
                Get<TextBox>(form, "tbNewColl").Text = "new";
                Click(form, "btMakeColl_Click");
                Assert.DoesNotContain("new", Items(form, "cbListColl"));
            }
        }

        [Fact]
        public void CreateCollection_AddsAndSelectsIt()
        {
            using (Form1 form = Made("jobcoll", "items"))
            {
                Assert.Equal("items", Get<ComboBox>(form, "cbListColl").SelectedItem);
                Assert.Contains("Выбрана коллекция: 'items'", Out(form));
                Assert.NotNull(Get<MongoSession>(form, "Session").GetCollection<BsonDocument>("items"));
                Assert.True(Get<Panel>(form, "panel3").Enabled);
            }
        }

        [Fact]
        public void DropCollection_RemovesItFromServerAndSession()
        {
            Seed("jobdropcoll", "a", "b");
            using (Form1 form = Opened("jobdropcoll"))
            {
                MongoSession session = Get<MongoSession>(form, "Session");
                Assert.True(session.DropCollection("a"));
                Assert.Equal(new[] { "b" }, Collections("jobdropcoll"));
                // A dropped collection gives null from GetCollection, not an empty collection.
                Assert.Null(session.GetCollection<BsonDocument>("a"));
            }
        }

        [Fact]
        public void InsertDocument_PrintsAndStoresPerson()
        {
            using (Form1 form = Made("jobinsert", "people"))
            {
                Click(form, "btInsertDoc_Click");
                Assert.Contains("\"name\" : \"Коля Сидоров\"", Out(form));
                // The insert may complete after the handler returns, so the count is polled before
                // the document is read.
                WaitFor(() => Documents("jobinsert", "people").Count == 1);
                BsonDocument person = Documents("jobinsert", "people").Single();
                Assert.Equal("Коля Сидоров", person["name"]);
                Assert.Equal(2, person["member"].AsBsonArray.Count);
            }
        }

        [Fact]
        public void LoadFromFile_InsertsWindows1251Objects()
        {
            string file = Path.GetTempFileName();
            // The array mixes two objects with the number 5. The check below finds the second
            // object at index 1, so the non-object element is skipped and the stored indexes
            // shift. The Cyrillic text must also survive the Windows-1251 encoding.
            File.WriteAllText(file, "[{\"name\": \"Иван\"}, 5, {\"n\": 2, \"sub\": {\"a\": [1]}}]", Encoding.GetEncoding("Windows-1251"));
            using (Form1 form = Made("jobload", "docs"))
            {
                Assert.True(Get<MongoSession>(form, "Session").LoadCollectionFromFile("docs", file));
                List<BsonDocument> documents = Documents("jobload", "docs");
                Assert.Equal("Иван", documents[0]["name"]);
                Assert.Equal(1, documents[1]["sub"]["a"][0]);
            }
        }

        [Fact]
        public void ReadDocuments_PrintsThemAndWritesOutData()
        {
            Seed("jobread", "docs", "Mixed");
            using (Form1 form = Opened("jobread"))
            {
                // Mixed is chosen by value instead of relying on which collection Opened selected
                // first, and the selection alone must report it in the output.
                Get<ComboBox>(form, "cbListColl").SelectedItem = "Mixed";
                Assert.Contains("Выбрана коллекция: 'Mixed'", Out(form));
                Click(form, "btReadDoc_Click");
                // Each printed document is followed by a blank line, hence the doubled line break
                // after it.
                Assert.Contains("\"n\" : 1 }\r\n\r\n", Out(form));
                Assert.Contains("\"n\" : 2 }\r\n\r\n", Out(form));
                // Out.data is a relative path, so it lands in the test run's working directory; it
                // must hold exactly one line per document, in insertion order.
                WaitFor(() => File.ReadAllLines("Out.data").Length == 2);
                string[] lines = File.ReadAllLines("Out.data");
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("\"n\" : 2 }", lines[1]);
            }
        }

        [Fact]
        public void DeleteDocuments_EmptiesSelectedCollection()
        {
            Seed("jobdelete", "docs", "kept");
            using (Form1 form = Opened("jobdelete"))
            {
                // Opened selects the first listed collection, docs, so only it is emptied and kept
                // still holds both seeded documents.
                Click(form, "btDeleteDoc_Click");
                Assert.Empty(Documents("jobdelete", "docs"));
                Assert.Equal(2, Documents("jobdelete", "kept").Count);
                Assert.Contains("Удалены", Out(form));
            }
        }

        [Fact]
        public void InsertFlats_StoresFourFlats()
        {
            using (Form1 form = Made("jobflats", "flats"))
            {
                Click(form, "btInsertFlats_Click");
                Assert.Contains("2 Insert Finished !!!\r\n", Out(form));
                Assert.Contains("Array Insert Finished !!!\r\n", Out(form));
                List<BsonDocument> flats = Documents("jobflats", "flats");
                // The four flats must come back in insertion order, with FlatNumber 1, 1, 10 and
                // 11.
                Assert.Equal(new[] { 1, 1, 10, 11 }, flats.Select(x => x["FlatNumber"].AsInt32));
                // BSON dates are stored as UTC; ToLocalTime before Date makes the comparison use
                // the local calendar day rather than the UTC one.
                Assert.Equal(new DateTime(1955, 10, 14), flats[0]["Residents"][1]["DateOfBirth"].ToLocalTime().Date);
            }
        }

        [Fact]
        public void Clear_EmptiesOutput()
        {
            using (Form1 form = Connected())
            {
                // Connecting writes its message first, so the clear has something to remove.
                Assert.NotEmpty(Out(form));
                Click(form, "btClear_Click");
                Assert.Empty(Out(form));
            }
        }
    }
}
