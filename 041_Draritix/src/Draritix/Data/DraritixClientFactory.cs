#nullable enable

using System;
using System.Data.Common;
using System.Security;
using System.Security.Permissions;
using Draritix.Basics;
using Draritix.AdoNet.Helpers;

namespace Draritix.Data
{
    /// <summary>
    /// Provides a means of creating instances of the provider's implementation of the data source class located in classes like <see cref="DbCommand" />, <see cref="DbCommandBuilder" />, <see cref="DbConnection" />, <see cref="DbConnectionStringBuilder" />, <see cref="DbDataAdapter" />, <see cref="DbDataSourceEnumerator" />, and <see cref="DbParameter" />.
    /// </summary>
    /// <example>
    /// <code language="cs">
    /// // Draritix Access Scheme: PG -> PostgreSQL
    /// string connectionString =
    ///     @"
    ///     user id=&lt;userId&gt;
    ///     password=&lt;password&gt;
    ///     access scheme=PG 
    /// ";
    ///
    /// DbProviderFactory dbProviderFactory = DbProviderFactories.GetFactory("Draritix.AdoNet");
    ///
    /// using DraritixConnection conn = ((DraritixConnection)dbProviderFactory.CreateConnection());
    /// conn.ConnectionString = connectionString;
    /// conn.Open();
    /// </code>
    /// </example>
    public sealed class DraritixClientFactory : DbProviderFactory, IServiceProvider
    {
        /// <summary>
        /// Represents an instance of a <see cref="DbProviderFactory" /> to be used to create instances of the provider's implementation of the classes located in classes like <see cref="DbCommand" />, <see cref="DbCommandBuilder" />, <see cref="DbConnection" />, <see cref="DbConnectionStringBuilder" />, <see cref="DbDataAdapter" />, <see cref="DbDataSourceEnumerator" />, and <see cref="DbParameter" />.
        /// </summary>
        #region Fields

        public static readonly DraritixClientFactory Instance = new DraritixClientFactory();

        #endregion Fields

        private string GetFullName() => GetType().FullName!;

        /// <summary>
        /// The static constructor runs before the first use of the type, including the read of
        /// Instance, so the engine is initialized before any factory method can run.
        /// </summary>
        static DraritixClientFactory()
        {
            // Boot state is used here because this runs during type initialization, before any
            // per-call state exists; the instance methods use GlobalState.ForAuto instead.
            GlobalState globalState = GlobalState.FromBootState();
            ExecutionOptions options = ExecutionOptions.GetDefaultExecutionOptions(globalState, AssemblyHolder.LoadedAssembly);

            // This call must stay last, after both the state and the default options have been
            // built from the loaded assembly.
            InternalHelper.EnsureInitialized(globalState, options);
        }

        /// <summary>
        /// Indicates whether or not this instance can create <see cref="DbDataSourceEnumerator" /> instances.
        /// </summary>
        /// <value>
        /// True if the provider can create <see cref="DbDataSourceEnumerator" /> objects; otherwise, false.
        /// </value>
        public override bool CanCreateDataSourceEnumerator => true;

        /// <summary>
        /// Creates a new instance of <see cref="DbCommand" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbCommand" />
        /// </returns>
        public override DbCommand CreateCommand()
        {
            // State and options are captured once before the entry trace, so the entry and exit
            // records for one call always use the same pair.
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                // The TraceEnabled check keeps GetFullName and the trace call off the path when
                // tracing is off.
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new DraritixCommand();
            }
            catch (Exception exception)
            {
                // HandleAndThrowError reports the failure through the engine's exception path; the
                // bare throw that follows keeps the method compiling and rethrows the original
                // exception if that call returns.
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                // The exit trace sits in finally, so it is written whether the constructor
                // returned or threw, and every entry line in the trace has a matching exit line.
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DbCommandBuilder" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbCommandBuilder" />.
        /// </returns>
        public override DbCommandBuilder CreateCommandBuilder()
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new DraritixCommandBuilder();
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DbConnection" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbConnection" />.
        /// </returns>
        /// <exception cref="DraritixException">When the datacontext is disabled.</exception>
        public override DbConnection CreateConnection()
        {
            // Every factory method follows the same pattern: capture state, trace entry,
            // construct, route any failure through DraritixException, and trace exit in finally.
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new DraritixConnection();
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DbConnectionStringBuilder" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbConnectionStringBuilder" />.
        /// </returns>
        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new DraritixConnectionStringBuilder();
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DbDataAdapter" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbDataAdapter" />.
        /// </returns>
        public override DbDataAdapter CreateDataAdapter()
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new ObtaRelAdapter();
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DbDataSourceEnumerator" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbDataSourceEnumerator" />.
        /// </returns>
        public override DbDataSourceEnumerator CreateDataSourceEnumerator()
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new ObtaRelSourceEnumerator();
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DbParameter" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="DbParameter" />.
        /// </returns>
        public override DbParameter CreateParameter()
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                return new DraritixParameter();
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="CodeAccessPermission" />.
        /// </summary>
        /// <returns>
        /// A provider specific instance of <see cref="CodeAccessPermission" />.
        /// </returns>
        public CodeAccessPermission CreatePermission(PermissionState state)
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            if (InternalTrace.TraceEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                // The permission object only stores the requested state; its other members throw
                // when called.
                return new ClientPermission(state);
            }
            catch (Exception exception)
            {
                DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, exception);

                throw;
            }
            finally
            {
                if (InternalTrace.TraceEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Public, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so GetService is reachable only through an
        /// IServiceProvider reference.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            GlobalState globalState = GlobalState.ForAuto();
            ExecutionOptions options = ExecutionOptions.Current;

            // This method traces at the Private level under DiagnosticsEnabled rather than
            // TraceEnabled, so it appears only in diagnostic output.
            if (InternalTrace.DiagnosticsEnabled)
            {
                InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Private, DraritixTraceTag.Entry, this.GetFullName());
            }

            try
            {
                // It always returns null, meaning no extra services are offered for any requested
                // type.
                return null;
            }
            finally
            {
                if (InternalTrace.DiagnosticsEnabled)
                {
                    InternalTrace.WriteTrace(globalState, options, DraritixTraceLevel.Private, DraritixTraceTag.Exit, this.GetFullName());
                }
            }
        }

        /// <summary>
        /// Implementation of minimum permissions for data access.
        /// </summary>
        private class ClientPermission : CodeAccessPermission
        {
            #region Fields

            private PermissionState _state;

            #endregion Fields

            /// <summary>
            /// A failure here is reported at the Error trace level, not Public, because the type is
            /// private and is reached only through CreatePermission.
            /// </summary>
            public ClientPermission(PermissionState state)
            {
                try
                {
                    _state = state;
                }
                catch (Exception exception)
                {
                    DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception);

                    throw;
                }
            }

            public override IPermission Copy()
            {
                try
                {
                    // Every member below routes a NotImplementedException through
                    // HandleAndThrowError, so callers see the engine's error reporting rather than
                    // a bare exception.
                    throw new NotImplementedException();
                }
                catch (Exception exception)
                {
                    DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception);

                    throw;
                }
            }

            public override void FromXml(SecurityElement elem)
            {
                try
                {
                    throw new NotImplementedException();
                }
                catch (Exception exception)
                {
                    DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception);

                    throw;
                }
            }

            public override IPermission Intersect(IPermission target)
            {
                try
                {
                    throw new NotImplementedException();
                }
                catch (Exception exception)
                {
                    DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception);

                    throw;
                }
            }

            public override bool IsSubsetOf(IPermission target)
            {
                try
                {
                    throw new NotImplementedException();
                }
                catch (Exception exception)
                {
                    DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception);

                    throw;
                }
            }

            public override SecurityElement ToXml()
            {
                try
                {
                    throw new NotImplementedException();
                }
                catch (Exception exception)
                {
                    DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, exception);

                    throw;
                }
            }
        }
    }
}
