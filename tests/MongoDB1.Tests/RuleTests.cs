/*
 * Checks the rules behind the window's jobs: an empty connection string throws, names made in the
 * window are lowercased, and loading a file rejects bad input with fixed messages; it uses
 * JobTests' helpers and so shares its server.
 */
using System;
using System.IO;
using MongoDB.Bson;
using Xunit;

namespace MongoDB1.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void Connect_FailsOnEmptyConnectionString()
        {
            Assert.ThrowsAny<Exception>(() => new MongoSession(""));
        }

        [Fact]
        public void Names_AreLowerCased()
        {
            // Made with RuleCase and Docs must leave the session on rulecase with a docs
            // collection; GetDataBase gives null for a database the server does not have.
            using (Form1 form = JobTests.Made("RuleCase", "Docs"))
            {
                MongoSession session = JobTests.Get<MongoSession>(form, "Session");
                Assert.Equal("rulecase", session.SelectedDb);
                Assert.NotNull(session.GetCollection<BsonDocument>("docs"));
                Assert.NotNull(session.GetDataBase("rulecase"));
                Assert.Null(session.GetDataBase("nosuchdb"));
            }
        }

        [Fact]
        public void LoadFromFile_RejectsNonArrayBadObjectAndFailedInsert()
        {
            string file = Path.GetTempFileName();
            using (Form1 form = JobTests.Made("ruleload", "docs"))
            {
                MongoSession session = JobTests.Get<MongoSession>(form, "Session");

                File.WriteAllText(file, "{\"name\": 1}");
                Exception notArray = Assert.ThrowsAny<Exception>(() => session.LoadCollectionFromFile("docs", file));
                Assert.Equal("В файле нет стартового признака массива '['", notArray.Message);

                File.WriteAllText(file, "[{\"name\": 1}, {\"name\": }]");
                Exception badObject = Assert.ThrowsAny<Exception>(() => session.LoadCollectionFromFile("docs", file));
                Assert.Equal("Ошибка в объекте 1", badObject.Message);
                // The well-formed object 0 must not be stored either: one bad object rejects the
                // whole file.
                Assert.Empty(JobTests.Documents("ruleload", "docs"));

                File.WriteAllText(file, "[{\"_id\": 1}, {\"_id\": 1}]");
                // The second _id 1 hits the server's duplicate key error, which must surface as
                // this message.
                Exception duplicate = Assert.ThrowsAny<Exception>(() => session.LoadCollectionFromFile("docs", file));
                Assert.Equal("Ошибка вставки массива документов в коллекцию docs", duplicate.Message);
            }
        }
    }
}
