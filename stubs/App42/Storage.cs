// Stand-in for the App42 service's storage API: JSON documents per database and collection, kept in memory.
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.StandIn;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public enum Operator { EQUALS, GREATER_THAN, GREATER_THAN_EQUALTO, AND }

	public enum OrderByType { DESCENDING }

	public class Query
	{
		internal string key;
		internal object value;
		internal Operator op;
		internal Query left, right;

		internal bool Matches(StoredDoc doc)
		{
			if (left != null)
				return left.Matches(doc) && right.Matches(doc);
			string field = doc.Field(key);
			if (field == null || value == null)
				return false;
			int order = StoredDoc.Compare(field, System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
			return op == Operator.GREATER_THAN ? order > 0 : op == Operator.GREATER_THAN_EQUALTO ? order >= 0 : op == Operator.EQUALS && order == 0;
		}
	}

	public static class QueryBuilder
	{
		public static Query Build(string key, object value, Operator op) { return new Query { key = key, value = value, op = op }; }

		public static Query CompoundOperator(Query q1, Operator op, Query q2) { return new Query { left = q1, op = op, right = q2 }; }
	}

	public class Storage : App42Response
	{
		readonly List<JSONDocument> docs;

		internal Storage(List<JSONDocument> docs)
		{
			this.docs = docs;
			totalRecords = docs.Count;
		}

		public IList<JSONDocument> GetJsonDocList() { return docs; }

		public class JSONDocument
		{
			readonly string jsonDoc;

			internal JSONDocument(string jsonDoc) { this.jsonDoc = jsonDoc; }

			// The document as it was stored.
			public string GetJsonDoc() { return jsonDoc; }
		}
	}

	public class StorageService
	{
		string orderByDescending;

		internal StorageService() { }

		// Only "orderByDescending" is read: the following finds on this instance sort by that field, highest first.
		public void SetOtherMetaHeaders(Dictionary<string, string> otherMetaHeaders)
		{
			otherMetaHeaders.TryGetValue("orderByDescending", out orderByDescending);
		}

		public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
		{
			try { App42StandIn.AddDocument(dbName, collectionName, json); }
			catch (System.ArgumentException) {
				App42StandIn.Fail(callBack, App42StandIn.BadRequest, 400, "Passed JSON string is not valid.");
				return;
			}
			App42StandIn.Succeed(callBack, new Storage(new List<Storage.JSONDocument> { new Storage.JSONDocument(json) }));
		}

		public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack)
		{
			Find(dbName, collectionName, d => d.Matches(key, value), orderByDescending, 0, int.MaxValue, callBack);
		}

		public void FindAllDocuments(string dbName, string collectionName, App42CallBack callBack)
		{
			Find(dbName, collectionName, d => true, orderByDescending, 0, int.MaxValue, callBack);
		}

		public void FindAllDocuments(string dbName, string collectionName, int max, int offset, App42CallBack callBack)
		{
			Find(dbName, collectionName, d => true, orderByDescending, offset, max, callBack);
		}

		public void FindDocumentsByQuery(string dbName, string collectionName, Query query, App42CallBack callBack)
		{
			Find(dbName, collectionName, query.Matches, orderByDescending, 0, int.MaxValue, callBack);
		}

		public void FindDocsWithQueryPagingOrderBy(string dbName, string collectionName, Query query, int max, int offset, string orderByKey, OrderByType type, App42CallBack callBack)
		{
			// The type argument is ignored and the results always sort highest first by
			// orderByKey, whereas App42 sorts in the direction the type names.
			Find(dbName, collectionName, query.Matches, orderByKey, offset, max, callBack);
		}

		// Replaces every matching document with the new JSON.
		public void UpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string newJsonDoc, App42CallBack callBack)
		{
			StoredDoc parsed = StoredDoc.Parse(newJsonDoc);
			if (parsed == null) {
				App42StandIn.Fail(callBack, App42StandIn.BadRequest, 400, "Passed JSON string is not valid.");
				return;
			}
			var updated = new List<Storage.JSONDocument>();
			lock (App42StandIn.Gate) {
				List<StoredDoc> docs = App42StandIn.Collection(dbName, collectionName);
				for (int i = 0; i < docs.Count; i++)
					if (docs[i].Matches(key, value)) {
						docs[i] = parsed;
						updated.Add(new Storage.JSONDocument(newJsonDoc));
					}
			}
			Answer(dbName, collectionName, updated, callBack);
		}

		public void DeleteDocumentsByKeyValue(string dbName, string collectionName, string key, object value, App42CallBack callBack)
		{
			int removed;
			lock (App42StandIn.Gate)
				removed = App42StandIn.Collection(dbName, collectionName).RemoveAll(d => d.Matches(key, value));
			if (removed == 0)
				NotFound(dbName, collectionName, callBack);
			else
				App42StandIn.Succeed(callBack, new App42Response { totalRecords = removed });
		}

		public void DeleteAllDocuments(string dbName, string collectionName, App42CallBack callBack)
		{
			int removed;
			lock (App42StandIn.Gate) {
				List<StoredDoc> docs = App42StandIn.Collection(dbName, collectionName);
				removed = docs.Count;
				docs.Clear();
			}
			App42StandIn.Succeed(callBack, new App42Response { totalRecords = removed });
		}

		// Synchronous: the number of documents, 0 for an empty or unknown collection.
		public App42Response FindAllDocumentsCount(string dbName, string collectionName)
		{
			lock (App42StandIn.Gate)
				return new App42Response { totalRecords = App42StandIn.Collection(dbName, collectionName).Count };
		}

		void Find(string dbName, string collectionName, System.Func<StoredDoc, bool> match, string orderBy, int offset, int max, App42CallBack callBack)
		{
			List<StoredDoc> found;
			lock (App42StandIn.Gate)
				found = App42StandIn.Collection(dbName, collectionName).Where(match).ToList();
			if (orderBy != null) {
				// Stable sort, highest first; documents without the field go last.
				found = found.OrderByDescending(d => d.Field(orderBy), Comparer<string>.Create(
					(a, b) => a == null ? (b == null ? 0 : -1) : b == null ? 1 : StoredDoc.Compare(a, b))).ToList();
			}
			var page = found.Skip(System.Math.Max(offset, 0)).Take(System.Math.Max(max, 0))
				.Select(d => new Storage.JSONDocument(d.Json)).ToList();
			Answer(dbName, collectionName, page, callBack);
		}

		static void Answer(string dbName, string collectionName, List<Storage.JSONDocument> docs, App42CallBack callBack)
		{
			if (docs.Count == 0)
				NotFound(dbName, collectionName, callBack);
			else
				App42StandIn.Succeed(callBack, new Storage(docs));
		}

		static void NotFound(string dbName, string collectionName, App42CallBack callBack)
		{
			App42StandIn.Fail(callBack, App42StandIn.NoDocument, 404, "No document found in collection '" + collectionName + "' of database '" + dbName + "'.");
		}
	}
}
