/*
 * Converts a repository model of one version into the next, one ConvertModel overload per step
 * from version 2 up to the current model class. The overload is chosen by the static type of the
 * model passed, and each overload's return type is the next overload's parameter type, so a caller
 * moves the model through the chain one version at a time. Every overload here hands its model to
 * Absent, which throws instead of returning, so any step that is reached ends the upgrade with an
 * error naming both versions. The empty root classes after the class give some of these versions a
 * type to name.
 */
using System;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// The conversion of one repository version's model into the next's, as UpgradeRepositoryXml hands it to each step. The
    /// steps of the older versions (RepositoryMigration.2.cs to 14.cs, under the names MigrateV2ToV3 to Upgrade16From15) are
    /// written against schema classes that are in no file, so they stay out of the build: a repository of an older version
    /// is refused at its first step, and one of the current version needs none.
    /// </summary>
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// First link of the chain: the type this returns is the parameter type of the next line,
        /// and so on down to the current iea_database_v, so the lines must keep this pairing for
        /// overload resolution to pick the right step.
        /// </summary>
        private static RepositoryV3.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV2.iea_database_v model) => Absent<RepositoryV3.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV4.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV3.iea_database_v model) => Absent<RepositoryV4.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV5.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV4.iea_database_v model) => Absent<RepositoryV5.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV6.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV5.iea_database_v model) => Absent<RepositoryV6.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV7.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV6.iea_database_v model) => Absent<RepositoryV7.iea_database_v>(owner, executionOptions, model);
        /// <summary>
        /// Example: a model whose static type is RepositoryV7.iea_database_v binds to this
        /// overload, and the thrown message names
        /// Draritix.Producer.Control.RepositoryV7.iea_database_v as the source and
        /// Draritix.Producer.Control.RepositoryV8.iea_database_v as the target.
        /// </summary>
        private static RepositoryV8.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV7.iea_database_v model) => Absent<RepositoryV8.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV9.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV8.iea_database_v model) => Absent<RepositoryV9.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV10.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV9.iea_database_v model) => Absent<RepositoryV10.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV11.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV10.iea_database_v model) => Absent<RepositoryV11.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV12.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV11.iea_database_v model) => Absent<RepositoryV12.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV13.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV12.iea_database_v model) => Absent<RepositoryV13.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV14.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV13.iea_database_v model) => Absent<RepositoryV14.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV15.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV14.iea_database_v model) => Absent<RepositoryV15.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV16.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV15.iea_database_v model) => Absent<RepositoryV16.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV17.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV16.iea_database_v model) => Absent<RepositoryV17.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV18.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV17.iea_database_v model) => Absent<RepositoryV18.iea_database_v>(owner, executionOptions, model);
        private static RepositoryV19.iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV18.iea_database_v model) => Absent<RepositoryV19.iea_database_v>(owner, executionOptions, model);
        /// <summary>
        /// Last step: the unqualified return type resolves to the iea_database_v of this namespace,
        /// the current model class, rather than to a versioned one.
        /// </summary>
        private static iea_database_v ConvertModel(GlobalState owner, ExecutionOptions executionOptions, RepositoryV19.iea_database_v model) => Absent<iea_database_v>(owner, executionOptions, model);

        /// <summary>
        /// The type parameter only lets each ConvertModel be an expression body with its own return
        /// type; the body throws before any T exists, so no caller ever gets a value back. The
        /// model is taken as object so that one method serves every version.
        /// </summary>
        private static T Absent<T>(GlobalState owner, ExecutionOptions executionOptions, object model)
        {
            // The null-conditional call keeps a null model from raising a NullReferenceException
            // while the message is built; typeof(T) gives the target's name, so the message names
            // the source and target of the step that was reached.
            throw new DraritixSystemException(owner, executionOptions, "itgenrym018",
                StringifyFormat.FormatSafe("The conversion of the repository from '{0}' to '{1}' is not part of the build: the schema of the older version is in no file.", model?.GetType().FullName, typeof(T).FullName));
        }
    }
}

// The root classes of the repository versions whose schema is in no file: declared absent, so a repository of such a
// version is refused when it is read (no Deserialize).
namespace Draritix.Producer.Control.RepositoryV2 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV5 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV8 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV10 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV11 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV12 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV13 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV15 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV17 { public class iea_database_v { } }
namespace Draritix.Producer.Control.RepositoryV19 { public class iea_database_v { } }
