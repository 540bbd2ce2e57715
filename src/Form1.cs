/*
 * Implements a Windows Forms front end that works with a MongoDB server through one MongoSession
 * object, with every result written into the tbOUT text box. The user first connects, then opens
 * or creates a database, then picks or creates a collection, and only then works with documents.
 * The designer starts the three panels disabled, and the handlers enable them one step at a time
 * along that order. The handlers share three pieces of state: Session, SelectedDbName and
 * SelectedCollName, which the combo-box handlers keep in step with the lists.
 */
#pragma warning disable
using System;
using System.Windows.Forms;
using MongoDB.Bson;
using System.Collections.Generic;
using MongoDB.Driver;
using System.Linq;
using System.Globalization;
using Newtonsoft.Json;
using MongoDB1.Properties;

namespace MongoDB1
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Default connection string. It is copied into tbConString at load, and the user may edit
        /// it before connecting.
        /// </summary>
        string connectionString = "mongodb://localhost/?safe=true";

        /// <summary>
        /// Stays null until the connect button builds it. The panel handlers use it only after that
        /// handler has enabled panel1.
        /// </summary>
        MongoSession Session = null;
        IMongoDatabase Db = null;

        public Form1()
        {
            InitializeComponent();
        }


        private void Form1_Load(object sender, EventArgs e)
        {
            tbConString.Text = connectionString;
        }

        /// <summary>
        /// Each connect rebuilds the database list from scratch. If the constructor throws, the
        /// method returns before Session is reassigned, so any earlier session stays in place.
        /// </summary>
        private void btMakeSession_Click(object sender, EventArgs e)
        {
            cbListBD.Items.Clear();
            string cs = tbConString.Text.Trim();
            try
            {
                Session = new MongoSession(cs);
            }
            catch
            {
                MessageBox.Show("Не удалось подключиться к " + cs);
                return;
            }

            if (Session == null)
            {
                tbOUT.AppendText("Ошибка соединения с Сервером: " + cs + "\r\n");
            }
            else
            {
                tbOUT.AppendText("Успешное соединение с Сервером: " + cs + "\r\n");
                panel1.Enabled = true;
                foreach (BsonDocument bd in Session.DbList)
                {
                    // Each listed database is a BSON document whose "name" field is cast to
                    // string.
                    string name = (string)bd.GetValue("name");
                    cbListBD.Items.Add(name);
                    tbOUT.AppendText("БД: " + name + "\r\n");
                }

                if (cbListBD.Items.Count > 0)
                {
                    // Selects the last listed database. Setting SelectedIndex also fires
                    // cbListBD_SelectedIndexChanged, which records and logs the name.
                    cbListBD.SelectedIndex = cbListBD.Items.Count - 1;
                    SelectedDbName = cbListBD.SelectedItem.ToString();
                }
            }
           
        }

        /// <summary>
        /// Name of the database used by open and drop. The combo handler, the connect handler and
        /// the drop handler write it.
        /// </summary>
        string SelectedDbName = "";

        private void btOpenDb_Click(object sender, EventArgs e)
        {
            // Opening the database changes the session's current database. CollectionList below
            // and every later collection call depend on this having run first. A name the server
            // no longer holds opens nothing.
            if (Session.GetDataBase(SelectedDbName) == null)
                return;
            tbOUT.AppendText("Открыта БД " + SelectedDbName + "\r\n");

            // The collection list is rebuilt for the newly opened database.
            cbListColl.Items.Clear();
            foreach(BsonDocument bd in Session.CollectionList)
            {
                string name = (string)bd.GetValue("name");
                cbListColl.Items.Add(name);
            }
            if (cbListColl.Items.Count > 0)
            {
                // Selecting the first collection fires cbListColl_SelectedIndexChanged, which sets
                // SelectedCollName and enables panel3.
                cbListColl.SelectedIndex = 0;
                SelectedCollName = cbListColl.SelectedItem.ToString();
            }
            // Enabled even when the database has no collections, so that one can be created.
            panel2.Enabled = true;
        }

        /// <summary>
        /// Writes sample Flat documents into the "flats" collection from the session: two single
        /// inserts, then one batch of two. Session.State() is logged before and after the single
        /// inserts.
        /// </summary>
        private void btInsertFlats_Click(object sender, EventArgs e)
        {
            var collection = Session.GetCollection<Flat>("flats");
            // The sample dates are day-first, as written in Russian, whatever the machine's culture.
            var russian = CultureInfo.GetCultureInfo("ru-RU");

            // create some flats users
            var flat = new Flat
            {
                FlatNumber = 1,
                Residents = new List<Resident>()
                {
                    new Resident {
                        // With ru-RU, "1.12.1956" reads as day 1, month 12, year 1956, not month
                        // 1, day 12.
                        Name = "Петров Олег Викторович",
                        DateOfBirth = DateTime.Parse("1.12.1956", russian),
                        Email = "user1@mail.example" },
                     new Resident {
                        Name = "Петрова Анна Сергеевна",
                        DateOfBirth = DateTime.Parse("14.10.1955", russian)
                    }
                }
            };

            var flat1 = new Flat
            {
                FlatNumber = 1,
                Residents = new List<Resident>()
                {
                     new Resident {
                        Name = "Смирнов Игорь Павлович",
                        DateOfBirth = DateTime.Parse("2.06.1989", russian),
                        Email = "user2@mail.example"
                    }
                }
            };
          
            //  insert users into new collection

            tbOUT.AppendText(Session.State() + "\r\n");
            collection.InsertOne(flat);
            collection.InsertOne(flat1);
            tbOUT.AppendText("2 Insert Finished !!!\r\n");
            tbOUT.AppendText(Session.State() + "\r\n");
           

            var flats = new Flat[]
            {
                new Flat
                {
                    FlatNumber = 10,
                    Residents = new List<Resident>()
                {
                    new Resident {
                        Name = "Петров Олег Викторович",
                        DateOfBirth = DateTime.Parse("1.12.1956", russian),
                        Email = "user1@mail.example" },
                     new Resident {
                        Name = "Петрова Анна Сергеевна",
                        DateOfBirth = DateTime.Parse("14.10.1955", russian)
                    }
                }
                },
                new Flat
                {
                    FlatNumber = 11,
                    Residents = new List<Resident>()
                {
                    new Resident {
                        Name = "Смирнов Игорь Павлович",
                        DateOfBirth = DateTime.Parse("2.06.1989", russian),
                        Email = "user2@mail.example" }
                }
                }
            };
            // Both flats in the array go to the server in one InsertMany call, unlike the two
            // InsertOne calls above.
            collection.InsertMany(flats);
            tbOUT.AppendText("Array Insert Finished !!!\r\n");
        }

        /// <summary>
        /// Clearing or removing items can fire this event with no selection, so a null item is
        /// ignored and the last name is kept.
        /// </summary>
        private void cbListBD_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbListBD.SelectedItem == null)
                return;
            SelectedDbName = cbListBD.SelectedItem.ToString();
            tbOUT.AppendText("Выбрана БД: '" + SelectedDbName + "'\r\n");
        }

        /// <summary>
        /// Plain mapping with an ObjectId _id and an sname field. The property names are the BSON
        /// field names as written.
        /// </summary>
        public class Group
        {
            public ObjectId _id { get; set; }
            public string sname { get; set; }

            public override string ToString()
            {
                return "_id: " + _id.ToString() + "; sname: " + sname;
            }
        }

        /// <summary>
        /// ToBsonDocument in btInsertDoc_Click serializes this type. Its lowercase property names
        /// become the document's field names, and _id becomes the document id.
        /// </summary>
        public class Persons
        {
            public ObjectId _id { get; set; }

            public string name { get; set; }

            public string[] addresses { get; set; }

            public Members[] member { get; set; }

            public override string ToString()
            {
                string res = "_id: " + _id.ToString() + ", name: " + name + "\r\n";

                res += "addresses: [";
                for (int i = 0; i < addresses.Length; i++)
                    res += addresses[i] + ", ";
                // Cuts the trailing ", " separator. For addresses {"a","b"} the text ends "a, b,
                // ". Trim drops the final space, and Remove starts at the last comma, giving "a,
                // b],". For an empty array the cut takes the "[" instead, giving "addresses: ],".
                res = res.Remove(res.Trim().Length - 1) + "],\r\n";

                res += "member: [";
                for (int i = 0; i < member.Length; i++)
                    res += member[i].ToString() + ",\r\n";
                // Same cut for entries separated by ",\r\n". Trim drops the \r\n, and Remove
                // starts at the comma before it.
                res = res.Remove(res.Trim().Length - 1) + "],\r\n";

                return res;
            }

        }

        /// <summary>
        /// Element type of Persons.member, written as an embedded array of subdocuments.
        /// </summary>
        public class Members
        {
            public string address { get; set; }

            public string group_name { get; set; }

            public int group { get; set; }

            public string sname { get; set; }

            public override string ToString()
            {
                return "address: " + address + ", group_name: " + group_name + ", group: " + group.ToString() + ", sname: " + sname;
            }

        }
     

        /// <summary>
        /// Builds a fixed Persons value, converts it to a BsonDocument, logs it and inserts it into
        /// the selected collection. The _id is generated on the client before logging, so the text
        /// shown matches the stored id. The insert is awaited, so the UI thread is not blocked.
        /// </summary>
        private async void btInsertDoc_Click(object sender, EventArgs e)
        {
            Persons person = new Persons();
            person._id = ObjectId.GenerateNewId();
            person.name = "Коля Сидоров";
            person.addresses = new string[] { "ksidorov@mail.example", "ksidorov@post.example" };
            person.member = new Members[] {
                new Members { address = "ks@mail.example", group_name = "Семья", group = 3, sname = "family"},
                new Members { address = "ksid@post.example", group_name = "NoSQL", group = 33, sname = "MongoDB" }
            };

            BsonDocument doc = person.ToBsonDocument();
            this.tbOUT.AppendText(doc + "\r\n");
            IMongoCollection <BsonDocument> collection = Session.GetCollection<BsonDocument>(SelectedCollName);
            await Session.InsertOneDoc(collection, doc);
        }

        /// <summary>
        /// Asks for confirmation, and the list changes only if the session reports success.
        /// Selecting index 0 afterwards fires the combo handler, which moves SelectedDbName to the
        /// new first entry. If the list ends up empty, SelectedDbName still holds the dropped name.
        /// </summary>
        private void btDropDb_Click(object sender, EventArgs e)
        {
            SelectedDbName = cbListBD.SelectedItem.ToString();
            
            if (MessageBox.Show("Удалить БД " + SelectedDbName + "?", "", MessageBoxButtons.OKCancel) == DialogResult.OK )
            {
                if (Session.DropDataBase(SelectedDbName))
                {
                    tbOUT.AppendText("Удалена БД: '"+ SelectedDbName + "'\r\n");
                    cbListBD.Items.Remove(SelectedDbName);
                    if (cbListBD.Items.Count > 0)
                        cbListBD.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The value returned by UseOrCreateDB is ignored. The name is added to the list with no
        /// duplicate check, and setting SelectedIndex fires the combo handler. panel2 is enabled,
        /// but the collection list is not rebuilt for this database.
        /// </summary>
        private void btCreateDB_Click(object sender, EventArgs e)
        {
            string newDbName = tbNewDb.Text.Trim();
            Session.UseOrCreateDB(newDbName);
            cbListBD.Items.Add(newDbName);
            cbListBD.SelectedIndex = cbListBD.Items.Count - 1;
            tbOUT.AppendText("Создана БД: '" + newDbName + "'\r\n");
            panel2.Enabled = true;
        }

        /// <summary>
        /// Name of the collection that every document handler and the collection drop handler work
        /// on.
        /// </summary>
        string SelectedCollName="";

        private void cbListColl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbListColl.SelectedItem == null)
                return;
            // The collection name is kept as the list spells it; the session matches it to the
            // collection's own name.
            SelectedCollName = cbListColl.SelectedItem.ToString();
            tbOUT.AppendText("Выбрана коллекция: '" + SelectedCollName +"'\r\n");
            panel3.Enabled = true;
        }

        private void btMakeColl_Click(object sender, EventArgs e)
        {
            string newCollName = tbNewColl.Text.Trim();
            // IndexOf matches the exact listed string, so a name already in the list does nothing,
            // with no message.
            if (cbListColl.Items.IndexOf(newCollName) < 0)
            {
                var collection = Session.CreateCollection<BsonDocument>(newCollName);
                // A null result leaves the list, the log and panel3 unchanged.
                if (collection == null)
                    return;
                cbListColl.Items.Add(newCollName);
                tbOUT.AppendText("Создана коллекция: '" + newCollName + "'\r\n");
                cbListColl.SelectedIndex = cbListColl.Items.Count - 1;
                panel3.Enabled = true;
            }

        }

        private void btOpenColl_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Follows the same pattern as btDropDb_Click: confirm, drop through the session, and
        /// update the list only on success, then select the first remaining collection.
        /// </summary>
        private void btDropColl_Click(object sender, EventArgs e)
        {
            SelectedCollName = cbListColl.SelectedItem.ToString();

            if (MessageBox.Show("Удалить коллекцию " + SelectedCollName + "?", "", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                if (Session.DropCollection(SelectedCollName))
                {
                    tbOUT.AppendText("Удалена коллекция: '" + SelectedCollName + "'\r\n");
                    cbListColl.Items.Remove(SelectedCollName);
                    if (cbListColl.Items.Count > 0)
                    {
                        cbListColl.SelectedIndex = 0;
                    }
                }
            }
            
        }

        /// <summary>
        /// Passes the chosen file's path to the session, which loads it into the selected
        /// collection. A message appears only when the load reports success.
        /// </summary>
        private void btCreateDoc_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string file = openFileDialog1.FileName;
                if (Session.LoadCollectionFromFile(SelectedCollName, file))
                    MessageBox.Show("Документы добавлены !");
            }
        }


        private void btReadDoc_Click(object sender, EventArgs e)
        {
            var collection = Session.SelectedColl<BsonDocument>(SelectedCollName);
            var filter = new BsonDocument();
            // An empty filter document matches every document. ToList loads them all into memory
            // before printing.
            var documents = collection.Find(filter).ToList();
            foreach (BsonDocument bd in documents)
                tbOUT.AppendText(bd + "\r\n\r\n");
            // "Out.data" is a relative path, so it resolves against the process's current
            // directory. Wait(1000) blocks the UI thread for at most one second. Its bool result
            // is ignored, so the write may still be running when the handler returns.
            Session.WriteCollectionToFile(SelectedCollName, "Out.data").Wait(1000);
        }

        private void btClear_Click(object sender, EventArgs e)
        {
            // Clears only the log text box; server data is left unchanged.
            tbOUT.Text = "";
        }

        private void btDeleteDoc_Click(object sender, EventArgs e)
        {
            // Removes the documents of the selected collection through the session, and logs only
            // when that call returns true.
            if (Session.DeleteCollectionData(SelectedCollName))
                tbOUT.AppendText("Удалены документы коллекции: '" + SelectedCollName + "'\r\n");
        }
    }
}
