/*
 * Holds the whole catalogue of QA data test sets together with the tags they use, and loads,
 * caches and saves it as XML. Read deserializes an embedded resource string and sends any parse
 * exception to the current data context's error handler, returning null. GetCurrent keeps the
 * first non-null result in a static field behind a lock, so later callers reuse it. Save writes an
 * instance back out as XML with a header comment. Sample builds an in-memory catalogue of one set
 * holding 39 tagged tests without touching any resource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Properties;

namespace Draritix.Data;

[Dependencies(GenerationContexts.NotExplicitlyActivated,
      "")]
[TypedQueryableEntity(packagePrepareMethod: null
      , packageSelectMethods: null
      , packageCommitMethod: null
      )
]
public class QaDataTestSets : ISerializableQueryable
{
    /// <summary>
    /// Both collections start empty rather than null, so GetEnumerator and code that adds to
    /// TestSets or Tags work on a freshly constructed instance.
    /// </summary>
    public QaDataTestSets()
    {
        TestSets  = [];
        Tags      = [];
    }

    /// <summary>
    /// Version of the model classes.
    /// </summary>
    private const int ModelVersion = 1;
    
    /// <summary>
    /// Only IsLoaded and SetLoaded touch this flag, and nothing else in this class sets it, so it
    /// stays false until a caller marks the instance as loaded.
    /// </summary>
    private bool cacheActive;

    public bool IsLoaded()
    {
        return cacheActive;
    }
    
    /// <summary>
    /// Only flips the flag. It does not read, clear or replace any of the catalogue's data.
    /// </summary>
    public void SetLoaded(bool loaded)
    {
        cacheActive = loaded;
    }

    /// <summary>
    /// Because it is static, it records the last Read across all instances. It holds
    /// DateTime.MinValue until the first Read, and it is updated after failed reads too, because
    /// the assignment follows the try/catch.
    /// </summary>
    private static DateTime _lastReadReleaseNotesXmlUtc;
    
    public static DateTime LastReadReleaseNotesXmlUtc
    {
        get { return _lastReadReleaseNotesXmlUtc; }
        set { _lastReadReleaseNotesXmlUtc = value; }
    }

    /// <summary>
    /// Process-wide cache filled by GetCurrent. DataTestSetsLock guards its first assignment, so
    /// concurrent first calls run Read only once.
    /// </summary>
    private static QaDataTestSets _current;
    
    /// <summary>
    /// Static and readonly, so one lock object serves every caller of GetCurrent in the process.
    /// </summary>
    private static readonly object DataTestSetsLock = new object();
    
    /// <summary>
    /// Uses double-checked lazy loading: Read runs at most once per successful load, and the owner
    /// and executionOptions of the first caller decide how that load is traced and how its errors
    /// are reported.
    /// </summary>
    public static QaDataTestSets GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This check runs without the lock, so once _current is set, callers never wait on
        // DataTestSetsLock.
        if (_current == null)
        {
            lock (DataTestSetsLock)
            {
                // The second check stops a thread that was waiting on the lock from reading again
                // after another thread has already filled _current.
                if (_current == null)
                {
                    // If Read returns null, _current stays null and the next call to GetCurrent
                    // tries Read again. Later calls with different arguments still get whatever
                    // instance was cached here.
                    _current = Read(owner, executionOptions);
                }
            }
        }

        // Can still be null when every Read so far has failed, so callers must handle a missing
        // catalogue.
        return _current;
    }

    /// <summary>
    /// Always reads the compiled-in resource, never a file on disk. It always builds a new object
    /// and never touches _current, so calling it directly bypasses the cache.
    /// </summary>
    public static QaDataTestSets Read(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The trace entry is written before the resource is read, so it appears even when the read
        // later fails.
        DraritixTrace.WriteLine(owner, executionOptions, $"Read QA test sets from embedded resource.", "itgenqdt001");
        
        // The source is the resource string, so its content is fixed for a given build. This
        // lookup sits outside the try, so an exception here reaches the caller directly.
        string relaseNotesXmlString = Resources.QaDataTestSetsXml;

        QaDataTestSets result;
            
        try
        {
            // Only the FromXml call is guarded. Any exception it throws is caught below and turned
            // into a null result.
            result = relaseNotesXmlString.FromXml<QaDataTestSets>(owner, executionOptions, true);
        }
        catch (Exception ex)
        {
            // The exception is passed to the error handler of the current DataContextBase and is
            // not rethrown, so callers learn of a failure only through the null result.
            DataContextBase.GetCurrent(owner, executionOptions).Error.HandleUnexpectedException(owner, executionOptions, exception: ex);

            // Reached only on failure. GetCurrent treats this null as "not loaded yet" and retries
            // on its next call.
            result = null;
        }

        // Stamped in UTC after both success and failure, so it tells when a read was last
        // attempted, not when one last succeeded.
        LastReadReleaseNotesXmlUtc = DateTime.UtcNow;
        
        return result;
    }

    /// <summary>
    /// The getter returns the constant ModelVersion (1) and the setter discards its value.
    /// Serialization therefore always writes 1, and a different value read from XML cannot change
    /// what this property reports. The attributes mark it as the first field and as an XML
    /// attribute.
    /// </summary>
    [ModelObject(Description = "Version of the model classes.")]
    [ModelObjectField(Order        = 1
                      , RepositoryRole = ModelObjectRepositoryRole.ApplicationXmlAttribute
                     )
    ]
    public int Version { get => ModelVersion; set{} }

    /// <summary>
    /// Master tag list for the catalogue. Sample fills it with the same tag instances that the
    /// individual tests reference.
    /// </summary>
    public List<QaDataTestTag> Tags = [];

    /// <summary>
    /// Builds a header comment from fileName and a fixed description, then serializes the whole
    /// instance with ToXml and writes the text in one call. Nothing here updates _current or
    /// LastReadReleaseNotesXmlUtc, so a saved file does not change what GetCurrent returns.
    /// </summary>
    public void Save(GlobalState owner, ExecutionOptions executionOptions, string fileName)
    {
        string description = "QA Data test sets.";

        // The description is a fixed string, so every saved file carries the same description text
        // in its header comment.
        string xmlComment = FileUtility.FormatXmlFileComment(owner, executionOptions, fileName, description);
        
        FileBasicUtility.WriteAllTextToFile(owner, executionOptions, fileName, this.ToXml(owner, executionOptions, true, xmlComment: xmlComment));
    }

    /// <summary>
    /// Top-level list of sets walked by GetEnumerator. Sample adds exactly one entry.
    /// </summary>
    public List<QaDataTestSet> TestSets = [];

    /// <summary>
    /// Works like QaDataTestSet.GetEnumerator: it returns null when TestSets is null, so a foreach
    /// over an instance needs a non-null TestSets.
    /// </summary>
    public IEnumerator<QaDataTestSet> GetEnumerator()
    {
        if (TestSets == null)
            return null;

        return TestSets.GetEnumerator();
    }

    /// <summary>
    /// A static getter that builds a new catalogue on every access: five tags and one test set
    /// holding 39 tests. Each test is created with a null uniqueId, so every access produces
    /// freshly generated GUIDs, and two reads of Sample never share test ids.
    /// </summary>
    public static QaDataTestSets Sample
    {
        get
        {
            // Built through the parameterless constructor, so TestSets and Tags already exist as
            // empty lists when the blocks below run.
            QaDataTestSets qaDataTestSets = new QaDataTestSets();

            // Collected locally and assigned to qaDataTestSets.Tags only at the end, where it
            // replaces the empty list the constructor created.
            List<QaDataTestTag> tags = [];
            
            // Each tag is created once. The same instance goes into the master list and into each
            // test's tag set, so a change to a tag's Code here is seen everywhere it is used. Code
            // and description are identical for the first three tags, while the last two pair a
            // short code with a longer description.
            var tagBookings = new QaDataTestTag("Boekingen"  , "Boekingen");
            var tagLedger   = new QaDataTestTag("Grootboek"  , "Grootboek");
            var tagVat      = new QaDataTestTag("BTW"        , "BTW");
            var tagDebCred  = new QaDataTestTag("DebCred"    , "Debiteuren en Crediteuren");
            var tagVa       = new QaDataTestTag("Va"         , "Vaste Activa");

            // The insertion order here becomes the order of Tags: the five variables in the
            // sequence declared above.
            tags.AddRange([
                              tagBookings
                              , tagLedger
                              , tagVat
                              , tagDebCred
                              , tagVa
                          ]);

            // The extra braces below give each block its own scope, so the names tt, lt and dt can
            // be declared again in every block without clashing.
            List<QaDataTest> tests;
            
            {
                // Tests are appended in rising sortingOrder, so list order and sort order agree,
                // apart from the first two, which both use 20.
                tests = [];

                {
                    // The first seven tests are tagged with tagBookings only. Each block builds
                    // its own one-element HashSet because the QaDataTest constructor keeps the set
                    // it receives. Sharing one set across tests would mean that adding a tag to
                    // one test adds it to all of them.
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op boekingen boven bepaalde grenswaarde"
                                       , sortingOrder       : 20
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Shares sortingOrder 20 with the previous test, so ordering by that value
                    // alone does not separate the two. A stable sort keeps them in list order.
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op het dubbel voorkomen van boekstuknummers"
                                       , sortingOrder       : 20
                                       , specification      : null
                                      )
                    );
                }

                {
                    // From here on, sortingOrder rises in steps of 10, reaching 70 for the last
                    // test tagged tagBookings.
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op dubbele boekingen (journaalposten)"
                                       , sortingOrder       : 30
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Specification is passed explicitly as null and uniqueId is left out, so both
                    // end up at their defaults: null for Specification and a new GUID for
                    // UniqueId.
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Boekingen met boekstukdatum buiten boekingsperiode"
                                       , sortingOrder       : 40
                                       , specification      : null
                                      )
                    );
                }

                {
                    // description, pictureUrl and usageInstructions are null for every test in
                    // this sample. Only shortTitle, sortingOrder and tags carry data.
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Boekingen geboekt op specifieke data/tijden"
                                       , sortingOrder       : 50
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Boekingen geboekt door bepaalde gebruikers"
                                       , sortingOrder       : 60
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Last of the seven tests tagged tagBookings, whose orders run 20, 20, then 30
                    // through 70.
                    HashSet<QaDataTestTag> tt = [tagBookings];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : tt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op niet sluitende boekingen (journaalposten)"
                                       , sortingOrder       : 70
                                       , specification      : null
                                      )
                    );
                }

                {
                    // The next five tests, orders 80 to 120, carry only tagLedger. The variable
                    // name changes to lt, which the block braces allow even though tt was used
                    // before.
                    HashSet<QaDataTestTag> lt = [tagLedger];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Negatieve kascontrole"
                                       , sortingOrder       : 80
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Index 8 in the tests list (0-based). From the second test onward, each order
                    // equals 10 × (index + 1), here 10 × 9 = 90.
                    HashSet<QaDataTestTag> lt = [tagLedger];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Kruistabel met grootboekrekeningen en dagboeken"
                                       , sortingOrder       : 90
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> lt = [tagLedger];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Debetboekingen op omzetrekeningen"
                                       , sortingOrder       : 100
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> lt = [tagLedger];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Creditboekingen op kostenrekeningen"
                                       , sortingOrder       : 110
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Closes the tagLedger group at order 120.
                    HashSet<QaDataTestTag> lt = [tagLedger];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Verkopen buiten verkoopboek"
                                       , sortingOrder       : 120
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Six tests tagged tagVat follow, with orders 130 to 180. Each reuses the name
                    // lt for its own new set.
                    HashSet<QaDataTestTag> lt = [tagVat];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Boekingen met verschil tussen berekende en geboekte BTW "
                                       , sortingOrder       : 130
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Second test tagged tagVat. As with every test here, its tag set holds the
                    // very tagVat object stored in Tags, not a copy.
                    HashSet<QaDataTestTag> lt = [tagVat];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Boekingen met afwijkende BTW-codes"
                                       , sortingOrder       : 140
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> lt = [tagVat];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op BTW nummers afnemers "
                                       , sortingOrder       : 150
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> lt = [tagVat];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op BTW nummers leveranciers"
                                       , sortingOrder       : 160
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Order 170 at index 16, matching 10 × (16 + 1).
                    HashSet<QaDataTestTag> lt = [tagVat];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "BTW op facturen aan buitenlandse afnemers"
                                       , sortingOrder       : 170
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> lt = [tagVat];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "BTW op facturen van buitenlandse leveranciers"
                                       , sortingOrder       : 180
                                       , specification      : null
                                      )
                    );
                }

                {
                    // The largest group, 19 tests with orders 190 to 370, is tagged tagDebCred and
                    // uses the name dt for its sets.
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op afboeken debiteuren buiten kas, bank en giro"
                                       , sortingOrder       : 190
                                       , specification      : null
                                      )
                    );
                }
                
                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op afboeken crediteuren buiten kas, bank en giro"
                                       , sortingOrder       : 200
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Every test in this group has the same single tag, so grouping the tests by
                    // tag code puts all 19 in one bucket under the code "DebCred".
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op het ontbreken van uitgaande factuurnummers"
                                       , sortingOrder       : 210
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Each test still gets a separate HashSet, even though all of them contain the
                    // same single tag instance. The sets hold equal references but are distinct
                    // objects.
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op aansluiting debiteuren met grootboek"
                                       , sortingOrder       : 220
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op aansluiting crediteuren met grootboek"
                                       , sortingOrder       : 230
                                       , specification      : null
                                      )
                    );
                }
                
                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op dubbele facturen"
                                       , sortingOrder       : 240
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Debiteuren met openstaand saldo groter dan de kredietlimiet"
                                       , sortingOrder       : 250
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Index 25, order 260. The step of 10 between neighbours leaves gaps of nine
                    // unused values between adjacent orders.
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Debiteuren met creditsaldo"
                                       , sortingOrder       : 260
                                       , specification      : null
                                      )
                    );
                }
                
                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Crediteuren met debetsaldo"
                                       , sortingOrder       : 270
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op gemiddelde betalingstermijn per debiteur"
                                       , sortingOrder       : 280
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op gemiddelde betalingstermijn per crediteur"
                                       , sortingOrder       : 290
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Ouderdomsanalyse debiteuren naar factuurdatum"
                                       , sortingOrder       : 300
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Ouderdomsanalyse debiteuren naar vervaldatum"
                                       , sortingOrder       : 310
                                       , specification      : null
                                      )
                    );
                }
                
                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Ouderdomsanalyse crediteuren naar factuurdatum"
                                       , sortingOrder       : 320
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Ouderdomsanalyse crediteuren naar vervaldatum"
                                       , sortingOrder       : 330
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Index 33, order 340. The formula 10 × (index + 1) still holds this far into
                    // the list, so no position in between has been skipped or repeated.
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Top-10 van debiteuren naar factuurbedragen per boekjaar"
                                       , sortingOrder       : 340
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Top-10 van crediteuren naar factuurbedragen per boekjaar"
                                       , sortingOrder       : 350
                                       , specification      : null
                                      )
                    );
                }

                {
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Overzicht van creditfacturen per debiteur per boekjaar"
                                       , sortingOrder       : 360
                                       , specification      : null
                                      )
                    );
                }
                
                {
                    // Last test tagged tagDebCred, at order 370.
                    HashSet<QaDataTestTag> dt = [tagDebCred];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : dt
                                       , usageInstructions  : null
                                       , shortTitle         : "Overzicht van creditfacturen per crediteur per boekjaar"
                                       , sortingOrder       : 370
                                       , specification      : null
                                      )
                    );
                }

                {
                    // The final two tests, orders 380 and 390, carry tagVa. No test in this sample
                    // has more than one tag, so AssignedTags passes a single code to JoinNull for
                    // each test.
                    HashSet<QaDataTestTag> lt = [tagVa];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle totalen activa administratie met grootboek"
                                       , sortingOrder       : 380
                                       , specification      : null
                                      )
                    );
                }

                {
                    // Last test overall: index 38, order 390, which makes 39 tests in the set.
                    HashSet<QaDataTestTag> lt = [tagVa];
                    
                    tests.Add(
                        new QaDataTest(
                                       description        : null
                                       , pictureUrl         : null
                                       , tags               : lt
                                       , usageInstructions  : null
                                       , shortTitle         : "Controle op kosten op bepaalde rekening boven een bepaald bedrag"
                                       , sortingOrder       : 390
                                       , specification      : null
                                      )
                    );
                }
            }

            // The single set gets sortingOrder 10, below every test's order, and takes the tests
            // list by reference. The final positional argument after the named ones compiles
            // because every named argument sits in its own parameter position.
            QaDataTestSet data
                = new QaDataTestSet(sortingOrder        : 10
                                    , shortTitle        : "Data Analyse Lijst Boekhouding"
                                    , pictureUrl        : null
                                    , description       : "Taken from Data_analyse_lijst_boekhouding.xls"
                                    , usageInstructions : "None."
                                    , tests
                                   );
            
            // The tests above reach the catalogue only through this set, and TestSets ends with
            // exactly one entry.
            qaDataTestSets.TestSets.Add(data);
            // Assigns the local list itself, replacing the constructor's empty list, so Tags and
            // the tests' tag sets point at the same five objects.
            qaDataTestSets.Tags = tags;
            
            // Nothing is cached, so the next access to Sample repeats the whole construction and
            // produces new GUIDs.
            return qaDataTestSets;
        }

    }
}
