/*
 * Loads questionnaires for the interview, preferring an XML file in the resource directory and
 * otherwise building them from the database through QuestionnaireDatabaseBuilder over one injected
 * connection. Database results go into a static map keyed by questionnaire Uid that all instances
 * share, and a static FIFO queue of the same Uids caps it at ten entries. A lookup reads the map
 * first without a lock, then re-reads and loads under a Monitor lock on the map, so concurrent
 * callers for one version normally trigger a single load.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.IO;
using System.Xml;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Questionnaire
{
	public class Oc51And52DatabaseSchemaQuestionnaireManager : IQuestionnaireManager
	{

		/// <summary>
		/// Once an enqueue makes the queue longer than this, the oldest Uid is evicted, so about
		/// ten questionnaires stay cached.
		/// </summary>
		private const int MaxQueueSize = 10;
        private const bool EnableCaching = true;


		private readonly static Queue QuestionnaireQueue = new Queue();
        private readonly static Hashtable QuestionnaireMap = new Hashtable();
        private readonly IDbConnection _connection;

        public Oc51And52DatabaseSchemaQuestionnaireManager(IDbConnection connection)
        {
            _connection = connection;
        }


        public Guid GetActiveQuestionnaireVersion(string innerName)
        {
            using (var qb = CreateDatabaseBuilder())
            {
                return qb.GetActiveVersion(innerName);
            }
        }

        public Questionnaire GetQuestionnaire(string innerName, Guid? version)
        {
            var root = Globals.GetRessourceDir();
            if (root != null)
            {
                // A file here wins over the database for any requested version, and it is parsed
                // again on every call without caching.
                var fileName = root + "/Questionnaires/" + innerName + ".xml";
                if (File.Exists(fileName))
                {
                    var qb = new QuestionnaireXmlBuilder();
                    var qxml = new XmlDocument();
                    qxml.Load(fileName);
                    return qb.GetFromXml(qxml);
                }
            }

            // A Guid? that has a value boxes as a plain Guid, so it matches the Guid keys stored
            // below; with no version the map is skipped and the database is always queried.
            Questionnaire q = version.HasValue ? (Questionnaire)QuestionnaireMap[version] : null;
            if (q == null)
            {
                bool gotLock = false;

                try
                {
                    Monitor.Enter(QuestionnaireMap, ref gotLock);
                    // Checked again after taking the lock because another thread may have loaded
                    // and cached this version while this one waited.
                    q = version.HasValue ? (Questionnaire)QuestionnaireMap[version] : null;
                    if (q == null)
                    {
                        using (var db = CreateDatabaseBuilder())
                        {
                            q = db.Build(innerName, version);
                        }

                        if (q == null)
                            throw new DataIntegrityException(
                                string.Format(
                                    "Questionnaire with name '{0}' and version '{1}' was not returned by the databasebuilder when requested. It may not exist in storage.",
                                    innerName, version.HasValue ? (object)version : "(latest version)"));
                        // The entry is keyed by the loaded Uid, not the requested version, so a
                        // latest-version load also serves later requests for that explicit Uid.
                        var id = q.Uid;
                        QuestionnaireQueue.Enqueue(id);
                        // Example: with ten Uids queued, the eleventh enqueue makes Count 11, so
                        // the oldest Uid is dequeued and its map entry removed before the new
                        // questionnaire is stored.
                        if (QuestionnaireQueue.Count > MaxQueueSize)
                        {
                            var remove = QuestionnaireQueue.Dequeue();
                            QuestionnaireMap.Remove(remove);
                        }
                        QuestionnaireMap[id] = q;
                    }
                }
                finally
                {
                    if (gotLock) Monitor.Exit(QuestionnaireMap);
                }
            }

            return q;
        }


        /// <summary>
        /// closeConnection is false, so disposing the builder leaves the injected connection open
        /// for later calls.
        /// </summary>
        private QuestionnaireDatabaseBuilder CreateDatabaseBuilder()
        {
            return new QuestionnaireDatabaseBuilder(_connection, false);
        }
    }
}
