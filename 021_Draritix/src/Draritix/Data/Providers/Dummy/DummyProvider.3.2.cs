/*
 * Supplies the dummy provider's column lookup for a named base object and its predefined PSQL
 * package set. Column lookup goes through the object's metadata and wraps the fields of the first
 * metadata entry it finds. The package set is built once. The base provider's packages are
 * fetched, and a "fenladex_dummy" package holding a scalar sample function and a pipelined table
 * sample function is added to them. The result is cached in msd for later calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Data.Providers;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// Provider for connectivity to a dummy source.
    /// </summary>
    public partial class DummyProvider : GenericConnectionDataProvider
    {
        #region Private fields

        private static readonly GlobalState userInformationState = GlobalState.ForProperty(nameof(UserInformation));

        private static readonly MD5 md5 = MD5.Create();

        #endregion // Private fields

        /// <summary>
        /// Returns the columns of the first entry in the object's metadata, or null when the lookup
        /// fails or finds nothing; a null or empty name throws instead of returning null.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetBaseObjectColumns(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          string objectName)
        {
            if (!string.IsNullOrEmpty(objectName))
            {
                var (status, dataContainerMetadata, source) = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectName, true);
                if(status.IsSuccessState())
                {
                    // A null or empty metadata map falls through to the null return rather than
                    // raising an error.
                    if(dataContainerMetadata is not null && dataContainerMetadata.Count > 0)
                    {
                        // Only the first value is used, so any further entries returned by the
                        // lookup are ignored.
                        var obj = dataContainerMetadata.Values.FirstOrDefault();

                        if(obj is not null)
                        {
                            return new DatabaseColumnDefinitionCollection(owner, executionOptions, obj.GetFields(owner, executionOptions, sqlExecutionStep));
                        }
                    }
                }

                return null;
            }
            else
                throw new DraritixSystemException(owner, executionOptions, "itgengpr016", "Base object is undefined.");
        }

        public override PredefinedPackages GetPsqlPackages(GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep)
        {
            // The unlocked check lets calls after the first return the cached set without taking
            // the lock.
            if (msd is null)
            {
                lock (mse)
                {
                    // Checked again under the lock because another thread may have built and
                    // stored the set while this one waited, so the packages are built only once.
                    if (msd is null)
                    {
                        var apfuc_helloworld = new PSqlFunctionProjection(
                          (functionOwner, functionExecutionOptions, functionStep, queryState, arguments, dataProvider, context) =>
                          {
                              // Only the "txt" argument is appended: with txt = "abc" the result
                              // is "Hello World! abc", and without it the plain greeting is
                              // returned.
                              if (arguments is not null && arguments.TryGetValue("txt", out var txt))
                              {
                                  return $"Hello World! {txt}";
                              }

                              return $"Hello World!";
                          });

                        var apfuc_helloworld_tab = new PSqlFunctionProjection(
                          (functionOwner, functionExecutionOptions, functionStep, queryState, arguments, dataProvider, context) =>
                          {
                              // The iterator is deferred, so the arguments are read only when the
                              // caller enumerates the rows. It yields exactly one row whose single
                              // cell holds the greeting, matching the one "COL" column declared
                              // for this function below.
                              IEnumerable<SparseArray> Generate()
                              {
                                  string txt;

                                  if (arguments is not null && arguments.TryGetValue("txt", out var txt_object))
                                  {
                                      txt = $"Hello World! {txt_object}";
                                  }
                                  else
                                  {
                                      txt = $"Hello World!";
                                  }

                                  SparseArray sa1 = new SparseArray(functionOwner, functionExecutionOptions, 1);
                                  sa1.Add(txt);

                                  yield return sa1;
                              }

                              return Generate();
                          });

                        var ppfs = new PredefinedPackageFunctions();

                        // Both functions share this one-parameter list, so the name "txt" here
                        // must match the key both lambdas look up in their arguments.
                        TableFunctionParameterList parameters = [new TableFunctionParameter(owner, executionOptions, "txt", "string", "varchar2", true, null)];

                        ppfs.AddFunction(owner, executionOptions,
                            "hello_world",
                            "Hello world package function",
                            "Returns 'hello world' sample, post-fixed by a comma-separated list of the parameters provided.",
                            apfuc_helloworld,
                            parameters, "varchar2", null);

                        ppfs.AddPipelinedTableFunction(owner, executionOptions,
                            "hello_world_tab",
                            "Hello world pipelined table package function",
                            "Returns 'hello world' sample, post-fixed by a comma-separated list of the parameters provided.",
                            apfuc_helloworld_tab,
                            parameters,
                            new DatabaseColumnDefinitionCollection
                                {
                                    new DatabaseColumn(
                                                       owner,
                                                       executionOptions,
                                                       0,
                                                       "COL",
                                                       "string",
                                                       "varchar2")
                                }, null);

                        // The base packages are taken first and the "fenladex_dummy" package is added
                        // to them.
                        var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                        packages.Add("fenladex_dummy", new PredefinedPackage(owner, executionOptions, "fenladex_dummy", "Draritix Dummy Package", "Samples of procedure calls.", ppfs));

                        // Assigned only after the dummy package has been added, so msd is never
                        // set to a partly built package set.
                        msd = packages;
                    }
                }
            }

            // Calls after the first return this same cached instance rather than a fresh set.
            return msd;
        }
    }
}
