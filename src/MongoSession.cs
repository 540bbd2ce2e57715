using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using System.Linq;
using System.IO;
using MongoDB.Bson.IO;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using JsonToken = Newtonsoft.Json.JsonToken;

namespace MongoDB1
{
  internal static class Program
  {
    /// <summary>
    /// Главная точка входа для приложения.
    /// </summary>
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new Form1());
    }
  }


  /// <summary>
  /// Holds one client, the selected database and cached lists of database and collection names that
  /// the methods below keep in step.
  /// </summary>
  public class MongoSession
  {
    MongoClient _mongo = null;
    IMongoDatabase _selectedDb = null;
    string _selectedDbName = "";
    string _connString;

    List<BsonDocument> _DbList;
    List<BsonDocument> _CollectionList;
    #region ********************** Properties  ***************************
    /// <summary>
    /// Обьект когнекта к MongoDB
    /// </summary>
    public MongoClient mongo
    {
      get
      {
        return _mongo;
      }
    }

    /// <summary>
    /// Список доступных баз
    /// </summary>
    public List<BsonDocument> DbList
    {
      get { return _DbList; }
    }
    /// <summary>
    /// Список колекций текущей бд
    /// </summary>
    public List<BsonDocument> CollectionList
    {
      get { return _CollectionList; }
    }

    /// <summary>
    /// Текущая бд
    /// </summary>
    public string SelectedDb
    {
      get { return _selectedDbName; }
    }

    /// <summary>
    /// Возвращает колекцию текущей БД
    /// </summary>
    /// <typeparam name="TDoc"></typeparam>
    /// <param name="CollectionName"></param>
    /// <returns></returns>
    public IMongoCollection<TDoc> SelectedColl<TDoc>(string CollectionName)
    {
      return _selectedDb.GetCollection<TDoc>(ListedName(_CollectionList, CollectionName));
    }

    #endregion


    #region ********************** Методы  ***************************
    /// <summary>
    /// Подключается к серверу и читает список БД
    /// </summary>
    /// <param name="connectionString">Строка соединения</param>
    public MongoSession(string connectionString)
    {
      // The database list is read at construction, so connection problems surface when the session
      // is created.
      _connString = connectionString;
      try
      {
        _mongo = new MongoClient(_connString);
      }
      catch (Exception e)
      {
        throw e;
      }


      //Читаем список баз
      _DbList = GetDbList(_mongo);
    }

    /// <summary>
    ///  возвращает текущее состояние соединения
    /// </summary>
    /// <returns></returns>
    public string State()
    { return _mongo.Cluster.Description.State.ToString(); }


    /// <summary>
    /// Читает список баз доступных для подключения
    /// </summary>
    /// <param name="mongo"></param>
    /// <returns></returns>
    public static List<BsonDocument> GetDbList(MongoClient mongo)
    {
      if (mongo == null)
        return null;
      try
      {
        // Blocking on Result makes the call synchronous; server errors arrive wrapped in an
        // AggregateException.
        return mongo.ListDatabasesAsync().Result.ToListAsync().Result;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Возвращает имя из списка: совпадающее точно, иначе без учета регистра, иначе переданное имя в нижнем регистре
    /// </summary>
    /// <param name="names"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    static string ListedName(List<BsonDocument> names, string name)
    {
      BsonDocument found = names == null ? null : names.Find(x => x.GetValue("name") == name)
        ?? names.Find(x => String.Equals(x.GetValue("name").AsString, name, StringComparison.OrdinalIgnoreCase));
      return found == null ? name.ToLower() : found.GetValue("name").AsString;
    }

    /// <summary>
    /// функция возвращает запрошенную базу, если ее нет, то создает ее. текущая база становится базой Name
    /// </summary>
    /// <param name="DBName"></param>
    /// <returns></returns>
    public IMongoDatabase UseOrCreateDB(string DBName)
    {
      // A name the cached list holds in another case is taken as the list spells it, so mixed-case
      // input matches it; a new name is lowercased.
      DBName = ListedName(_DbList, DBName);
      bool Exist = _DbList.Exists(x => x.GetValue("name") == DBName);
      // An unknown name is added to the cached list with zero size, so later lookups in this
      // session see the database before the server has created it on first write.
      if (!Exist)
        _DbList.Add(new BsonDocument { { "name", DBName }, { "sizeOnDisk", 0.0 }, { "empty", true } });


      _selectedDb = _mongo.GetDatabase(DBName);
      _selectedDbName = DBName;
      _CollectionList = GetCollectionList(_selectedDb);

      return _selectedDb;
    }

    /// <summary>
    /// функция возвращает запрошеную базу, если ее нет, возвращает null. 
    /// текущая база становится базой Name или остается текущей
    /// </summary>
    /// <param name="DBName"></param>
    /// <returns></returns>
    public IMongoDatabase GetDataBase(string DBName)
    {
      DBName = ListedName(_DbList, DBName);
      bool Exist = _DbList.Exists(x => x.GetValue("name") == DBName);
      if (Exist)
      {
        _selectedDb = _mongo.GetDatabase(DBName);
        _selectedDbName = DBName;
        _CollectionList = GetCollectionList(_selectedDb);

        return _selectedDb;
      }
      else
      {
        // An unknown name clears the current selection rather than leaving it as it was.
        _selectedDb = null;
        _selectedDbName = "";
        _CollectionList = null;
        return null;
      }

    }

    /// <summary>
    /// Дропает базу вернет true - если все ок
    /// </summary>
    /// <param name="DBName"></param>
    public bool DropDataBase(string DBName)
    {
      DBName = ListedName(_DbList, DBName);
      bool Exist = _DbList.Exists(x => x.GetValue("name") == DBName);

      try
      {
        // The drop is sent even when the name is not in the cached list; only the list update
        // depends on it.
        mongo.DropDatabase(DBName);
      }
      catch (Exception e)
      {
        throw e;
      }

      if (Exist)
        _DbList.Remove(_DbList.Find(x => x.GetValue("name") == DBName));


      // The selection is cleared whichever database was dropped, even if another one was selected.
      _selectedDb = null;
      _selectedDbName = "";
      _CollectionList = null;


      return true;
    }


    /// <summary>
    /// Возвращает список колекций переданной в параметре базы. Может возвращать null - если база не передана или пустая.
    /// </summary>
    /// <param name="Db"></param>
    /// <returns></returns>
    public static List<BsonDocument> GetCollectionList(IMongoDatabase Db)
    {
      if (Db == null)
        return null;
      try
      {
        // Blocks on the server reply the same way as GetDbList.
        return Db.ListCollectionsAsync().Result.ToListAsync().Result;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Возвращает или создает коллекцию в текущей базе. Если коллекции нет, то создает ее.
    /// </summary>
    /// <typeparam name="TDoc"></typeparam>
    /// <param name="CollectionName"></param>
    /// <returns></returns>
    public IMongoCollection<TDoc> CreateCollection<TDoc>(string CollectionName)
    {
      CollectionName = ListedName(_CollectionList, CollectionName);
      // When no database is selected there is nothing to create the collection in, and null is returned.
      if (_selectedDb == null)
        return null;
      bool Exist = _CollectionList.Exists(x => x.GetValue("name") == CollectionName);
      IMongoCollection<TDoc> result = _selectedDb.GetCollection<TDoc>(CollectionName);
      // A placeholder entry with empty options is added so GetCollection and DropCollection find
      // the collection before the server holds it.
      if (!Exist)
        _CollectionList.Add(new BsonDocument { { "name", CollectionName }, { "options", new BsonDocument { } } });
      return result;
    }

    /// <summary>
    /// Возвращает коллекцию текущей базы или null, если коллекция не найдена
    /// </summary>
    /// <typeparam name="TDoc"></typeparam>
    /// <param name="CollectionName"></param>
    /// <returns></returns>
    public IMongoCollection<TDoc> GetCollection<TDoc>(string CollectionName)
    {
      CollectionName = ListedName(_CollectionList, CollectionName);
      try
      {
        var found = _CollectionList.Find(x => x.GetValue("name") == CollectionName);
        // Find returns null when no entry matches; Any additionally requires the entry to have at
        // least one element.
        bool exist = found != null && found.Any();
        if (exist)
          return _selectedDb.GetCollection<TDoc>(CollectionName);
        else
          return null;
      }
      catch (Exception e)
      {
        throw e;
      }
    }



    /// <summary>
    /// Удаляет данные без индексов в колекции
    /// </summary>
    /// <param name="CollName"></param>
    /// <returns></returns>
    public bool DeleteCollectionData(string CollName)
    {
      CollName = ListedName(_CollectionList, CollName);
      bool Exist = _CollectionList.Exists(x => x.GetValue("name") == CollName);
      // A collection absent from the cached list is reported as cleared with nothing sent to the
      // server.
      if (!Exist)
        return true;

      try
      {
        var collection = _selectedDb.GetCollection<BsonDocument>(CollName);
        var filter = new BsonDocument();
        collection.DeleteMany(filter); //deletes all documents
        return true;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Дропает колекцию если она есть
    /// </summary>
    /// <param name="CollName"></param>
    /// <returns></returns>
    public bool DropCollection(string CollName)
    {
      CollName = ListedName(_CollectionList, CollName);
      bool Exist = _CollectionList.Exists(x => x.GetValue("name") == CollName);
      // Dropping a collection that is not in the cached list counts as success.
      if (!Exist)
        return true;

      try
      {
        _selectedDb.DropCollection(CollName);
        _CollectionList.Remove(_CollectionList.Find(x => x.GetValue("name") == CollName));
        return true;
      }
      catch (Exception e)
      {
        throw e;
      }
    }


    /// <summary>
    /// Вставляет 1 документ в переданную коллекцию
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="collection"></param>
    /// <returns></returns>
    public async System.Threading.Tasks.Task InsertOneDoc(IMongoCollection<BsonDocument> collection, BsonDocument doc)
    {
      await collection.InsertOneAsync(doc);
    }


    /// <summary>
    /// Функция записывает в файл построчно все документы из коллекции
    /// </summary>
    /// <param name="collectionName"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public async System.Threading.Tasks.Task WriteCollectionToFile(string collectionName, string fileName)
    {
      var collection = _selectedDb.GetCollection<RawBsonDocument>(ListedName(_CollectionList, collectionName));

      // The file is truncated first because every document below is appended, so an old export
      // would otherwise remain at the top.
      File.WriteAllText(fileName, String.Empty);    // записываем в файл пустую строку, этим мы очищаем файл перед записью

      using (var cursor = await collection.FindAsync(new BsonDocument()))
      {

        while (await cursor.MoveNextAsync())
        {
          var batch = cursor.Current;

          foreach (var document in batch)
          {
            // Each document becomes one line of its JSON text, so a collection of 3 documents
            // yields a 3-line file.
            File.AppendAllLines(fileName, new[] { document.ToString() });
          }

        }
      }
    }


    /// <summary>
    /// Загружает информацию из файла в колекцию.
    /// Ошибки - в экзепшн.
    /// </summary>
    /// <param name="collectionName"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public bool LoadCollectionFromFile(string collectionName, string fileName)
    {
      using (var fs = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      using (var sr = new StreamReader(fs, Encoding.GetEncoding("Windows-1251")) )
      using (var reader = new JsonTextReader(sr)) // bind a .NET text reader
      {
        var collection = _selectedDb.GetCollection<BsonDocument>(ListedName(_CollectionList, collectionName));
        var serializer = new JsonSerializer();

        // The first token decides the format: only a top-level JSON array is accepted.
        reader.Read(); //так мы проверим все ли в порядке и с чего следует начинать
        if (reader.TokenType != JsonToken.StartArray)
        {
          throw new Exception("В файле нет стартового признака массива '['");
        }

        List<BsonDocument> listtoInsert = new List<BsonDocument>();
        var doc = new BsonDocument();
        int i = 0;
        while (reader.Read())
        {
          // Deserialize consumes a whole object including nested ones, so only array elements that
          // are objects reach this branch; other values are skipped.
          if (reader.TokenType == JsonToken.StartObject)
          {
            try
            {
              // deserialize object using Json.NET  
              var document = serializer.Deserialize<dynamic>(reader).ToString();

              doc = BsonDocument.Parse(document);
            }
            catch
            {
              // i is the zero-based position of the object among the objects read so far, so the
              // first bad object is reported as 0.
              throw new Exception("Ошибка в объекте " + i);
            }

            // All documents are collected in memory before one bulk insert, so a parse error
            // leaves the collection untouched.
            listtoInsert.Add(doc);
            i++;
          }
        }
        try
        {
          collection.InsertMany(listtoInsert.ToArray()); //собственно что записываем - массив документов                                                    
          return true;
        }
        catch
        {
          throw new Exception("Ошибка вставки массива документов в коллекцию " + collectionName);
        }
      }
    }
    #endregion
  }
}
