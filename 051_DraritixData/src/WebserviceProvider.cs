/*
 * Forwards every data operation of an IConnectionDataProvider to a remote web service through a
 * CustomServiceClient, then turns each response into an ActionResultStatus and out values.
 * Initialize must run first, because Open, Close, ReInitializeConnection and the disconnect
 * handler of ExecuteAction all call through Manager. Open stores the connection and settings,
 * raises PreOpenConnection and opens the client; Close clears IsOpened, drops the client and
 * unregisters from the manager. Each operation checks the private IsOpened flag, sends an
 * ActionRequest whose attributes pass through EncapsulateAttributes, and gives the response to
 * WebserviceUtility before reading it. After a disconnect, an operation reopens and calls itself
 * once, guarded by the shared IsRetrying flag.
 */
using System;
using System.Collections.Generic;
using System.Net;

using Draritix.Configuration;
using System.Diagnostics;

namespace Draritix.Data
{
    /// <summary>
    /// Provides API to the Draritix Data Webservice.
    /// </summary>
    ///
    public partial class WebserviceProvider
        : IConnectionDataProvider
    {
        /// <summary>
        /// Initializes the Webservice Provider.
        /// </summary>
        ///
        public WebserviceProvider()
        {
            // The provider's own assembly is passed to BuildValidator during construction. If that
            // call throws, no instance is created.
            BuildValidator
                .ValidateAssemblyBuildStatus(
                    this
                        .GetType().Assembly);
        }

        #region IDataProvider Members

        /// <summary>
        /// Initializes the connection provider such as the Webservice Provider.
        /// </summary>
        /// <param name="manager">Draritix Data service manager to handle service calls.</param>
        /// <param name="attributes">Dictionary with named attributes received from server.</param>
        public void Initialize(
            IProviderManager        manager
        ,   Dictionary<string, object> attributes)
        {
            // Only the manager is kept; the attribute dictionary is not read here. Manager stays
            // null until this runs. Open, Close, Uninitialize, ReInitializeConnection and the
            // disconnect handler of ExecuteAction all dereference it, so Initialize has to come
            // first.
            this.Manager = manager;
        }

        /// <summary>
        /// Uninitializes the connection provider such as the Webservice Provider.
        /// </summary>
        ///
        public void Uninitialize()
        {
            // Uninitialize is just Close. It clears IsOpened, closes and drops the client where
            // possible, and unregisters this provider from the manager.
            Close();
        }

        /// <summary>
        /// Set by Initialize. Used for the PreOpenConnection and ConnectionLost events, for
        /// unregistering on Close, and for the WriteInteractions flag and interaction registration.
        /// </summary>
        internal IProviderManager       Manager { get; set; }

        /// <summary>
        /// Returns the name of the connection type.
        /// </summary>
        ///
        /// <returns>
        /// Webservice provider name.
        /// </returns>
        public string Name
        {
            // A fixed label that does not depend on the connection or settings.
            get { return "Webservice"; }
        }

        /// <summary>
        /// Returns or sets the most recent sql statement executed by this connection.
        /// </summary>
        ///
        public string LastActionSql
        {
            // Writable only inside this class. RegisterInteraction saves this value and puts it
            // back around its nested manager call.
            get;
            private set;
        }

        /// <summary>
        /// Returns the character used to specify a variable in sql statements.
        /// </summary>
        /// <returns>The default parameter symbol used for requests to Draritix Data.</returns>
        public string SqlParameterFormat
        {
            // Stays null until ReInitializeConnection finds a string under the SqlParameterFormat
            // key in the server's reply. After that it holds the last such value received.
            get;
            private set;
        }

        /// <summary>
        /// Returns whether the connection is a local (Microsoft driver) connection,
        /// or a remote (Webservice) connection.
        /// </summary>
        /// <returns><c>True</c>, if the driver communicates with a server; <c>False</c>, if the driver operates locally.</returns>
        
        public bool IsRemote
        {
            // Always true for this provider, since every operation goes over the web service.
            get { return true; }
        }

        /// <summary>
        /// Returns the web service client to communicate with.
        /// </summary>
        /// <returns>Web service client.</returns>
        ///
        private CustomServiceClient ServiceClient
        {
            // Reading this property can reopen the connection: a null or closed client makes it
            // call OpenConnection before returning the field. The operations below check IsOpened
            // first and then go through this property, so a client that has closed since the flag
            // was set is reopened rather than used as is. The catch handlers and
            // ReInitializeConnection read the field directly, which never reopens.
            get
            {
                // When not open or broken, open.
                
                if (serviceClient == null
                ||  serviceClient.IsClosed)
                {
                    OpenConnection();
                }

                // The field is returned exactly as OpenConnection left it; this getter does no
                // null check of its own after reopening.
                return serviceClient;
            }
        }

        /// <summary>
        /// Does nothing; the connection is opened on demand.
        /// </summary>
        ///
        public void Open()
        {
        }

        /// <summary>
        /// Opens a new connection to the Webservice provider.
        /// </summary>
        /// <param name="connection">Connection to the Webservice provider.</param>
        /// <param name="setting">Setting to the connection.</param>
        /// <returns><c>True</c> if the connection succeeded; <c>False</c> otherwise.</returns>
        /// <exception cref="Exception">Thrown when the Webservice execution failed.</exception>
        ///
        public bool Open(
                SerializableConnection  connection
            ,   ConnectionSetting       setting)
        {
            // Every failure inside this block ends in one of the catch handlers below, including
            // the cancellation exception thrown a few lines down. Each handler resets IsOpened and
            // rethrows a plain Exception that carries the connection name and server URL, with the
            // cause as inner exception.
            try
            {
                // Subscribers to PreOpenConnection can veto the open by making FireEvent return
                // false. The OperationCanceledException thrown then is neither a RemoteException
                // nor a WebException. It is therefore caught by the last handler and reaches the
                // caller wrapped in an Exception that says the open failed.
                if (!Manager.FireEvent(
                        eventType
                    :   EventType.PreOpenConnection
                    ,   eventValue
                    :   null))
                {
                    // The URL in this message comes from Settings, which still holds the value
                    // stored by an earlier successful call, or null on the first call. The setting
                    // argument has not been stored at this point.
                    throw new OperationCanceledException(
                        string.Format(
                            "Opening invocation for connection '{0}' to Draritix Data Server '{1}' was cancelled."
                        ,   connection == null
                                ? null
                                : connection.Name
                        ,   Settings == null
                                ? null
                                : Settings.Url));
                }

                // The setting must actually be a SerializableWebserviceSetting. Any other
                // ConnectionSetting subtype, or a null connection or setting, makes Open return
                // false without storing anything, touching the client or clearing IsOpened.
                if (connection != null
                &&  setting != null
                &&  setting as SerializableWebserviceSetting != null)
                {
                    // Connection and Settings are stored before OpenConnection runs, so the open
                    // step and any later error message see the new values.
                    bool methodResult =
                        SetConnection(
                                connection
                            ,   (SerializableWebserviceSetting)setting);

                    // SetConnection rejects only null arguments, which the condition above has
                    // already ruled out. It therefore succeeds here, and this early return is not
                    // reached.
                    if (!methodResult)
                    {
                        return false;
                    }

                    // Any RemoteException, WebException or other exception raised while opening is
                    // handled by the catch blocks below.
                    OpenConnection();

                    // The result is whatever IsOpened holds once OpenConnection has finished; Open
                    // itself never sets the flag to true.
                    return IsOpened;
                } else
                {
                    // The invalid-argument case returns false without an exception, while every
                    // real failure throws; callers must handle both outcomes.
                    return false;
                }
            } catch (RemoteException e)
            {
                // Each handler clears IsOpened first, so operations called after a failed open
                // return FailNotOpen instead of sending requests.
                IsOpened = false;

                throw new Exception(
                    string.Format(
                        "Opening connection '{0}' to Draritix Data Server '{1}' failed", 
                        connection == null
                            ? null
                            : connection.Name,
                        Settings == null
                            ? null
                            : Settings.Url), e);
            } catch (WebException e)
            {
                IsOpened = false;

                // Only WebExceptionStatus.Timeout gets its own message, which adds a hint about
                // network or firewall trouble. Any other status, such as ConnectFailure or
                // NameResolutionFailure, produces the generic message. In both branches the
                // original WebException is kept as the inner exception.
                switch (e.Status)
                {
                    case WebExceptionStatus.Timeout:
                        throw new Exception(
                            string.Format(
                                "Opening connection '{0}' to Draritix Data Server '{1}' failed because of a timeout; there\nmay be a network or firewall issue.",
                                connection == null
                                    ? null
                                    : connection.Name,
                                Settings == null
                                    ? null
                                    : Settings.Url), e);
                    default:
                        throw new Exception(
                            string.Format(
                                "Opening connection '{0}' to Draritix Data Server '{1}' failed.",
                                connection == null
                                    ? null
                                    : connection.Name,
                                Settings == null
                                    ? null
                                    : Settings.Url), e);
                }
            } catch (Exception e)
            {
                // This catch-all also receives the OperationCanceledException from a
                // PreOpenConnection veto. A veto is therefore reported as a failed open, with
                // IsOpened false.
                IsOpened = false;

                throw new Exception(
                    string.Format(
                        "Opening connection '{0}' to Draritix Data Server '{1}' failed",
                        connection == null
                            ? null
                            : connection.Name,
                        Settings == null
                            ? null
                            : Settings.Url), e);
            }
        }

        /// <summary>
        /// Returns false only for null arguments. On success it replaces Connection and Settings
        /// together, so the two properties always come from the same Open call.
        /// </summary>
        private bool SetConnection(
                SerializableConnection  connection
            ,   SerializableWebserviceSetting settings)
        {
            if (connection != null
            &&  settings != null)
            {
                Connection = connection;
                Settings = settings;
                return true;
            } else
            {
                return false;
            }
        }

        /// <summary>
        /// Closes all open connections.
        /// </summary>
        ///
        public void Close()
        {
            // IsOpened is cleared before anything else, so later operations report FailNotOpen
            // even if closing the client throws.
            IsOpened = false;

            try
            {
                if (serviceClient != null)
                {
                    // Close is called only when the client reports CanClose. A client that cannot
                    // be closed is simply dropped when the field is set to null.
                    if (serviceClient.CanClose)
                    {
                        serviceClient.Close();
                    }
                }

                // If serviceClient.Close throws, this assignment is skipped and the field keeps
                // the old client.
                serviceClient = null;
            } catch (Exception e)
            {
                // Exceptions from closing are traced, not rethrown, so Close always goes on to
                // unregister.
                Trace.WriteLine(
                    string.Format(
                        "Closing service client resulted in exception '{0}'",
                        e));
            }

            // This runs after the try block, so the provider is unregistered whether or not the
            // client closed cleanly. It needs Manager to be set, which means Initialize must have
            // run.
            Manager.UnregisterAsConnectionProvider(this);
        }

        /// <summary>
        /// Asks the server to reinitialize the session and refreshes SqlParameterFormat from its
        /// reply. It does nothing while IsOpened is false. It reads the serviceClient field rather
        /// than the ServiceClient property, so it never calls OpenConnection itself.
        /// </summary>
        public void ReInitializeConnection()
        {
            if (IsOpened)
            {
                Trace.WriteLine("Reinitializing Webservice connection.");

                // The manager's WriteInteractions flag is sent along. The reply is a dictionary of
                // named values, and only SqlParameterFormat is taken from it.
                Dictionary<string, object> dictionary
                    = this.serviceClient.Initialize(Manager.WriteInteractions);

                if (dictionary != null)
                {
                    object value;

                    // The format is replaced only when the key exists and its value is a string. A
                    // null dictionary, a missing key or a non-string value leaves the earlier
                    // value, possibly null, in place.
                    if (dictionary.TryGetValue("SqlParameterFormat", out value)
                    &&  value is string)
                    {
                        SqlParameterFormat = (string)value;
                    }
                }
            }
        }

        /// <summary>
        /// Begins a transaction to allow all subsequent operations to be committed or rolled back later.
        /// </summary>
        /// <returns>The status of the transaction begin action.</returns>
        public ActionResultStatus BeginTransaction()
        {
            // Exceptions here go through HandleException. This method has no reconnect-and-retry
            // step like the operations further down.
            try
            {
                if (IsOpened)
                {
                    Trace.WriteLine("Beginning Webservice transaction.");

                    // The response is not inspected. Getting past this call without an exception
                    // is what yields SessionBeganTransaction.
                    ActionResponse
                            actionResponse =
                                ServiceClient
                                    .BeginTransaction();

                    return ActionResultStatus.SessionBeganTransaction;
                } else
                {
                    // Without an open connection no request is sent.
                    return ActionResultStatus.FailNotOpen;
                }
            } catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Ends a transaction and applies or removes all subsequent operations.
        /// </summary>
        /// <param name="transactionCompletion">Determines whether to commit or rollback the operations within the transaction.</param>
        /// <returns>The status of the transaction end action</returns>
        public ActionResultStatus EndTransaction(
            TransactionCompletion transactionCompletion)
        {
            // Like BeginTransaction, this has no retry path; a WebException from the call goes
            // straight to HandleException.
            try
            {
                if (IsOpened)
                {
                    Trace.WriteLine("Ending Webservice transaction.");

                    // The completion value tells the server whether to commit or roll back. The
                    // response is not inspected, so any return without an exception yields
                    // SessionEndedTransaction.
                    ActionResponse
                        actionResponse =
                            ServiceClient
                                .EndTransaction(
                                    transactionCompletion);

                    return ActionResultStatus.SessionEndedTransaction;
                }

                Trace.WriteLine("Terminating Webservice transaction unsuccessfully as there is no connection.");

                return ActionResultStatus.Success;
            } catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Executes an action (such as a stored procedure) and returns the result count of the execution of the action.
        /// </summary>
        /// <param name="action">The name of the action to execute.</param>
        /// <param name="parameters">The parameters to the action.</param>
        /// <param name="result">Result of the action.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus ExecuteAction(
                string              action
            ,   ParameterList       parameters
            ,   out int result)
        {
            // This local flag records whether this call set the shared IsRetrying property. Only
            // the frame that started a retry clears it in the finally block, not the nested call
            // it makes.
            bool isRetrying = false;

            try
            {
                // Only WebException is handled below. Any other exception, such as one raised
                // while processing the response, goes to the caller after the finally block has
                // run.
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Executing action '{0}'.",
                            action));

                        // Sends an ActionRequest of type Action whose attributes are the action
                        // name and the parameter list. Both are copied by EncapsulateAttributes
                        // into a new dictionary unchanged, since neither is a field collection or
                        // a filter.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.Action
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Action"    ,   action    }
                                                            ,   {"Parameters",   parameters }
                                                            })
                                            });

                        // The response goes to ProcessErrorMessage before NumberOfRowsReturned is
                        // read from it.
                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // The count comes from NumberOfRowsReturned. The insert-count, update,
                        // delete and SQL passthrough methods instead convert ScalarResult.
                        result = actionResponse.NumberOfRowsReturned;

                        return ActionResultStatus.Success;
                    }
                } catch (WebException e)
                {
                    // ConnectionLost is raised for every WebException caught here, before the
                    // client is asked whether the exception means a disconnect. The event's return
                    // value is kept in a local.
                    bool doNotDeleteCache = Manager.FireEvent(
                        eventType: EventType.ConnectionLost
                        ,
                        eventValue: "Web communication exception.");

                    // A retry happens only when the client says the exception means a disconnect
                    // and no retry is already running on this provider. Any other WebException
                    // leaves the catch and the method ends with FailDisconnected and a result of
                    // 0.
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        // Example: the first call hits a disconnect, sets IsRetrying, reopens and
                        // calls itself. If that nested call also hits a disconnect, it sees
                        // IsRetrying true, does not retry and returns FailDisconnected. The outer
                        // call passes that status back, and its finally block then clears
                        // IsRetrying.
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            // The connection is reopened without conditions; success is judged
                            // only by IsOpened afterwards.
                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The nested call goes through the same IsOpened check and the
                                    // ServiceClient property again, with the original arguments.
                                    return
                                        ExecuteAction(
                                                action
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the nested attempt throws, the original WebException is
                                    // thrown and the retry's own exception is discarded.
                                    throw e;
                                }
                            } else
                            {
                                // Reopening left IsOpened false, so the call gives up with
                                // FailNotOpen. The finally block still clears IsRetrying.
                                result = 0;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                // This block runs on every exit path, including returns from inside the try and
                // exceptions thrown from the catch. That way the provider never stays in retry
                // mode after the call that started the retry.
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // Reached when a WebException was not a disconnect, or a retry was already in
            // progress. The out value is set because C# requires it to be assigned on every return
            // path.
            result = 0;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes an action (such as a stored procedure) and returns the scalar result.
        /// </summary>
        /// <param name="action">The name of the action to execute.</param>
        /// <param name="parameters">The parameters to the action.</param>
        /// <param name="result">Scalar result of the action.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus ExecuteScalar(
                string              action
            ,   ParameterList       parameters
            ,   out object result)
        {
            // Same retry bookkeeping as ExecuteAction: the local flag marks the frame that owns
            // the IsRetrying guard.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Executing scalar action '{0}'.",
                                action));

                        // The request is the same as in ExecuteAction but goes through
                        // ExecuteActionScalar. The answer is read from ScalarResult without
                        // conversion, so it can be null or any type the response carries.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteActionScalar(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.Action
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Action"    ,   action    }
                                                            ,   {"Parameters",   parameters }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        result = actionResponse.ScalarResult;

                        return ActionResultStatus.Success;
                    } else
                    {
                        // No request is sent when not opened, and the out value is null.
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    // Same single-retry rule as ExecuteAction, but no ConnectionLost event is
                    // raised before it.
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    return
                                        ExecuteScalar(
                                                action
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // A failure of the nested attempt surfaces as the first
                                    // WebException, not the retry's own exception.
                                    throw e;
                                }
                            } else
                            {
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A WebException that was not a disconnect, or one hit during an active retry, ends
            // here with a null result.
            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes an action (such as a stored procedure) and returns the result dataset.
        /// </summary>
        /// <param name="action">The name of the action to execute.</param>
        /// <param name="parameters">The parameters to the action.</param>
        /// <param name="result">Result dataset of action.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus ExecuteTable(
                string              action
            ,   ParameterList       parameters
            ,   out ResultSet result)
        {
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Executing table function '{0}'.",
                                action));

                        // The request is identical to ExecuteAction's and uses the same client
                        // method; only the response field read differs. Here the full Result set
                        // is returned, not the row count.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.Action
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Action"    ,   action    }
                                                            ,   {"Parameters",   parameters }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // Result is passed through as received, so a response without a result set
                        // yields null together with Success.
                        result = actionResponse.Result;

                        return ActionResultStatus.Success;
                    } else
                    {
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    // Only a disconnect seen outside an active retry is retried; every other
                    // WebException falls through to FailDisconnected.
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    return
                                        ExecuteTable(
                                                action
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the nested attempt throws, the original WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else
                            {
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Fetches entities matching a filter.
        /// </summary>
        /// <param name="entityFields">The entity fields to return.</param>
        /// <param name="filterObject">The filter for entities to return.</param>
        /// <param name="fetchSingle">Indicates whether only one record is requested.</param>
        /// <param name="fetchCountFirst">Determines whether a separate query should be used to first retrieve the number of rows which will be returned.</param>
        /// <param name="pagingSteps">Indicates the number of entities to fetch per request/response, allowing the user to page the entire result set. If negative, each identity will be handled separately in a fetch operation (data caching).</param>
        /// <param name="fetchCount">Determines wheter to fetch unpaged count.</param>
        /// <param name="result">Indicates the result set of the operation.</param>
        /// <param name="totalNumberOfRows">Total number of entities which will be returned when accmulating all the pages.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus Fetch(
                EntityFieldCollection  entityFields
            ,   FilterObject           filterObject
            ,   bool                   fetchSingle
            ,   bool                   fetchCountFirst
            ,   int                    pagingSteps
            ,   bool                   fetchCount
            ,   out ResultSet          result
            ,   out int                totalNumberOfRows)
        {
            // Same retry bookkeeping as the other operations; two out values have to be reset on
            // every failure path.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        // entityFields is dereferenced for this trace message before anything is
                        // sent. A null collection therefore throws a NullReferenceException, which
                        // is not a WebException and reaches the caller without a retry.
                        Trace.WriteLine(
                            string.Format("Performing fetch '{0}'.",
                                entityFields.TableName));

                        // A Fetching request carrying all six inputs. EncapsulateAttributes
                        // replaces Fields and Filter with their wrapper types and passes the two
                        // booleans, pagingSteps and fetchCount through unchanged. pagingSteps is
                        // neither checked nor changed here, negative values included.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.Fetching
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Fields"            ,   entityFields  }
                                                            ,   {"Filter"            ,   filterObject  }
                                                            ,   {"FetchSingle"       ,   fetchSingle   }
                                                            ,   {"FetchCountFirst"   ,   fetchCountFirst   }
                                                            ,   {"PagingSteps"       ,   pagingSteps   }
                                                            ,   {"FetchCount"        ,   fetchCount   }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // The total across all pages comes from CountUnpaged and is traced before
                        // the page of rows is read from Result.
                        totalNumberOfRows
                            = actionResponse.CountUnpaged;

                        Trace.WriteLine(
                            string.Format("Result (unpaged): {0}.",
                                totalNumberOfRows));

                        result = actionResponse.Result;

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: both out values are reset, to 0 rows and a null result.
                        totalNumberOfRows = 0;
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The nested call receives the same six inputs, so the whole
                                    // fetch, count and paging flags included, is repeated once
                                    // after reconnecting.
                                    return
                                        Fetch(
                                                entityFields
                                            ,   filterObject
                                            ,   fetchSingle
                                            ,   fetchCountFirst
                                            ,   pagingSteps
                                            ,   fetchCount
                                            ,   out result
                                            ,   out totalNumberOfRows);
                                } catch (System.Exception retryException)
                                {
                                    // A failure of the repeated fetch is reported as the original
                                    // WebException.
                                    throw e;
                                }
                            } else
                            {
                                totalNumberOfRows = 0;
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // Reached for a WebException that was not a disconnect, or one hit during an active
            // retry; both out values are reset before FailDisconnected.
            totalNumberOfRows = 0;
            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes the insert action and returns the autoincrement value.
        /// </summary>
        /// <param name="entityFields">The entity fields to return.</param>
        /// <param name="values">Values/Parameters to add to the specified table.</param>
        /// <param name="result">Autoincrement value of inserted value.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus Insert(
                EntityFieldCollection entityFields
            ,   ParameterList         values
            ,   out decimal?     result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        // values.ToString() runs before the request, so a null parameter list
                        // throws a NullReferenceException that is not retried.
                        Trace.WriteLine(
                            string.Format("Performing insert '{0}'.",
                                values.ToString()));

                        // An Inserting request holding the wrapped field collection and the list
                        // of values to insert.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType   = WebserviceActionType.Inserting
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Fields"    ,   entityFields }
                                                            ,   {"Parameters",   values       }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // The autoincrement value arrives in ScalarResult and is turned into a
                        // nullable decimal by DataUtility.ConvertToDecimal.
                        result
                            = DataUtility
                                .ConvertToDecimal(
                                    actionResponse.ScalarResult);

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: no request is sent and the out value is null.
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The nested attempt repeats the same insert with the same
                                    // fields and values.
                                    return
                                        Insert(
                                                entityFields
                                            ,   values
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the retried insert throws, the caller sees the first
                                    // WebException instead.
                                    throw e;
                                }
                            } else
                            {
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or a second disconnect during a retry, ends here with
            // a null result.
            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes the insert action and returns the number inserted.
        /// </summary>
        /// <param name="entityFields">The entity fields to return.</param>
        /// <param name="values">Values/Parameters to add to the specified table.</param>
        /// <param name="result">Number of rows inserted.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus InsertReturnAffectedCount(
                EntityFieldCollection entityFields
            ,   ParameterList         values
            ,   out int               result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Performing insert with affected count '{0}'.",
                                values.ToString()));

                        // Uses the InsertingReturnAffectedCount action type; otherwise the request
                        // matches Insert.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.InsertingReturnAffectedCount
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Fields"    ,   entityFields }
                                                            ,   {"Parameters",   values       }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // Convert.ToInt32 turns a null ScalarResult into 0 and parses a numeric
                        // string. It rounds a floating value to the nearest even integer on ties,
                        // so 2.5 becomes 2 and 3.5 becomes 4, and it throws OverflowException
                        // above Int32.MaxValue. None of these exceptions is a WebException, so
                        // none is retried.
                        result = Convert.ToInt32(actionResponse.ScalarResult);

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: no request is sent and the count is 0.
                        result = 0;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The nested attempt repeats the same insert with the same
                                    // fields and values.
                                    return
                                        InsertReturnAffectedCount(
                                                entityFields
                                            ,   values
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the nested attempt throws, the first WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else
                            {
                                result = 0;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, leaves a count of
            // 0 with FailDisconnected.
            result = 0;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes the update action and returns the number updated.
        /// </summary>
        /// <param name="entityFields">The entity fields to return.</param>
        /// <param name="filterObject">Determines the rows to update; e.g. a where filter predicate.</param>
        /// <param name="values">Values to update; the parameter representation is updateColumnName.</param>
        /// <param name="result">Number of rows updated.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus Update(
            EntityFieldCollection entityFields
            , FilterObject filterObject
            , ParameterList values
            , out int result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        // values.ToString() runs first, so a null value list throws before any
                        // request and is not retried.
                        Trace.WriteLine(
                            string.Format("Performing update '{0}'.",
                                values.ToString()));

                        // An Updating request with three attributes: the fields, the filter
                        // choosing the rows, and the new values. The first two are wrapped by
                        // EncapsulateAttributes.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                            {
                                ActionType = WebserviceActionType.Updating
                                                    ,
                                Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                {
                                        {"Fields"    ,   entityFields   }
                               ,  {"Filter"    ,   filterObject   }
                               ,  {"Parameters",   values         }
                                })
                                                                                                        });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // The number of updated rows arrives in ScalarResult and goes through the
                        // same Convert.ToInt32 rules as the insert count: null gives 0 and a tie
                        // like 2.5 rounds to 2.
                        result = Convert.ToInt32(actionResponse.ScalarResult);

                        Trace.WriteLine(
                            string.Format("Successful update of {0} rows.",
                                result));

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: nothing is sent and the count is 0.
                        result = 0;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The whole update is repeated once with the same filter and
                                    // values after reconnecting.
                                    return
                                        Update(
                                                entityFields
                                            ,   filterObject
                                            ,   values
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the repeated update throws, the original WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else
                            {
                                result = 0;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, ends here with a
            // count of 0.
            result = 0;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes the delete action and returns the number deleted.
        /// </summary>
        /// <param name="entityFields">The entity fields to return.</param>
        /// <param name="filterObject">Determines the rows to delete; e.g. a where filter predicate.</param>
        /// <param name="result">Number of deleted rows.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus Delete(
                EntityFieldCollection  entityFields
            ,   FilterObject           filterObject
            ,   out int                result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        // filterObject is dereferenced for the trace before any request, so a null
                        // filter throws a NullReferenceException that is not retried.
                        Trace.WriteLine(
                            string.Format("Performing delete '{0}'.",
                            filterObject.ToString()));

                        // A Deleting request with only the fields and the filter; no value list is
                        // sent.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.Deleting
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"Fields"    ,   entityFields   }
                                                            ,   {"Filter"    ,   filterObject   }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // The number of deleted rows comes from ScalarResult through
                        // Convert.ToInt32, so a null scalar is reported as 0 rows.
                        result = Convert.ToInt32(actionResponse.ScalarResult);

                        Trace.WriteLine(
                            string.Format("Successful deletion of {0} rows.",
                                result));
                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: nothing is sent and the count is 0.
                        result = 0;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The delete is repeated once with the same filter after
                                    // reconnecting.
                                    return
                                        Delete(
                                                entityFields
                                            ,   filterObject
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the repeated delete throws, the original WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else
                            {
                                result = 0;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, ends here with a
            // count of 0.
            result = 0;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Gets the result set metadata of a query using the columns from the action SQL and the target table.
        /// </summary>
        /// <param name="baseObject">Base table for the query.</param>
        /// <param name="actionSql">The name of the action (SQL) to get metadata for.</param>
        /// <param name="parameters">Expected input parameters.</param>
        /// <param name="result">Indicates the result set of the operation.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus GetQueryMetadata(
                string          baseObject
            ,   string          actionSql
            ,   ParameterList   parameters
            ,   out List<FieldDefinition>         result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Getting metadata for query '{0}'.",
                            baseObject));

                        // A QueryMetadata request carrying the base object, the SQL text and the
                        // expected parameters; all three are plain values and are copied
                        // unchanged.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.QueryMetadata
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"BaseObject",   baseObject}
                                                            ,   {"ActionSql" ,   actionSql }
                                                            ,   {"Parameters",   parameters}
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // A response without a Result set is reported as FailNoResult, separate
                        // from the FailNotOpen and FailDisconnected outcomes. When there is a
                        // result, only its Fields list is returned and the rows are ignored.
                        if (actionResponse.Result != null)
                        {
                            result = actionResponse.Result.Fields;

                            return ActionResultStatus.Success;
                        } else
                        {
                            result = null;

                            return ActionResultStatus.FailNoResult;
                        }
                    } else 
                    {
                        // Not opened: nothing is sent and the list is null.
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The metadata request is repeated once with the same three
                                    // inputs after reconnecting.
                                    return
                                        GetQueryMetadata(
                                                baseObject
                                            ,   actionSql
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the repeated request throws, the first WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else 
                            {
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, ends here with a
            // null list.
            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes an action (SQL) and returns the result count of the execution of the action.
        /// </summary>
        /// <param name="actionSql">The name of the action (SQL) to execute.</param>
        /// <param name="parameters">The parameters to the action.</param>
        /// <param name="result">Result of the action.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus PassthroughSqlAction(
                string          actionSql
            ,   ParameterList   parameters
            ,   out int   result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Executing action (SQL) '{0}'.",
                                actionSql));

                        // An ActionSql request. The three passthrough methods send identical
                        // requests and differ only in the client call's result they read.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.ActionSql
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"ActionSql" ,   actionSql}
                                                            ,   {"Parameters",parameters }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // ScalarResult goes through Convert.ToInt32, with the same rules as the
                        // insert and update counts: null gives 0, and values beyond the Int32
                        // range throw OverflowException.
                        result = Convert.ToInt32(actionResponse.ScalarResult);

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: nothing is sent and the count is 0.
                        result = 0;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The same SQL text and parameters are sent once more after
                                    // reconnecting.
                                    return
                                        PassthroughSqlAction(
                                                actionSql
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the nested attempt throws, the caller sees the first
                                    // WebException.
                                    throw e;
                                }
                            } else
                            {
                                result = 0;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, ends here with a
            // count of 0.
            result = 0;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes an action (SQL) and returns the scalar result.
        /// </summary>
        /// <param name="actionSql">The name of the action (SQL) to execute.</param>
        /// <param name="parameters">The parameters to the action.</param>
        /// <param name="result">Scalar result of the action.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus PassthroughSqlActionScalar(
                string          actionSql
            ,   ParameterList   parameters
            ,   out object result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Executing scalar action (SQL) '{0}'.",
                                actionSql));

                        // Same ActionSql request as PassthroughSqlAction; it goes through
                        // ExecuteAction, not the ExecuteActionScalar call used by ExecuteScalar.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.ActionSql
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"ActionSql" ,   actionSql}
                                                            ,   {"Parameters",parameters }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // The scalar is returned as received, with no type conversion, so it may
                        // be null.
                        result = actionResponse.ScalarResult;

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: nothing is sent and the out value is null.
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The scalar query is repeated once after reconnecting.
                                    return
                                        PassthroughSqlActionScalar(
                                                actionSql
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the repeated query throws, the original WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else
                            {
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, ends here with a
            // null result.
            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Executes an action (SQL) and returns the result.
        /// </summary>
        /// <param name="actionSql">The name of the action (SQL) to execute.</param>
        /// <param name="parameters">The parameters to the action.</param>
        /// <param name="result">Scalar result of the action.</param>
        /// <returns>The status of the action.</returns>
        public ActionResultStatus PassthroughSqlActionTable(
                string          actionSql
            ,   ParameterList   parameters
            ,   out ResultSet result)
        {
            // Same retry bookkeeping as the other operations.
            bool isRetrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        Trace.WriteLine(
                            string.Format("Executing table action (SQL) '{0}'.",
                                actionSql));

                        // Same ActionSql request as the other two passthrough methods; here the
                        // full result set is read from the response.
                        ActionResponse
                            actionResponse =
                                ServiceClient
                                    .ExecuteAction(
                                        new ActionRequest()
                                            {
                                                ActionType = WebserviceActionType.ActionSql
                                            ,   Attributes =
                                                    EncapsulateAttributes(
                                                        new Dictionary<string, object>
                                                            {
                                                                {"ActionSql" ,   actionSql}
                                                            ,   {"Parameters",parameters }
                                                            })
                                            });

                        WebserviceUtility
                            .Current
                                .ProcessErrorMessage(actionResponse);

                        // Result is passed through as received, so a statement that returns no
                        // rows set gives null together with Success.
                        result = actionResponse.Result;

                        return ActionResultStatus.Success;
                    } else
                    {
                        // Not opened: nothing is sent and the result set is null.
                        result = null;

                        return ActionResultStatus.FailNotOpen;
                    }
                } catch (WebException e)
                {
                    if (serviceClient.IsExceptionIndicatingDisconnected(e))
                    {
                        if (!IsRetrying)
                        {
                            IsRetrying = true;
                            isRetrying = true;

                            OpenConnection();

                            if (IsOpened)
                            {
                                try
                                {
                                    // The table query is repeated once after reconnecting.
                                    return
                                        PassthroughSqlActionTable(
                                                actionSql
                                            ,   parameters
                                            ,   out result);
                                } catch (System.Exception retryException)
                                {
                                    // If the repeated query throws, the original WebException is
                                    // thrown instead.
                                    throw e;
                                }
                            } else
                            {
                                result = null;

                                return ActionResultStatus.FailNotOpen;
                            }
                        }
                    }
                }
            } finally
            {
                if (isRetrying)
                {
                    IsRetrying = false;
                }
            }

            // A non-disconnect WebException, or one hit during an active retry, ends here with a
            // null result set.
            result = null;

            return ActionResultStatus.FailDisconnected;
        }

        /// <summary>
        /// Sets Manager.IsReconnecting for the length of Manager.AutoReconnect and clears it in a
        /// finally block, so the flag is reset even if reconnecting throws. The return value is
        /// whatever the manager reports.
        /// </summary>
        private bool AutoReconnect()
        {
            Manager.IsReconnecting = true;

            try
            {
                return Manager.AutoReconnect();
            } finally 
            {
                Manager.IsReconnecting = false;
            }
        }

        /// <summary>
        /// Decides whether an exception is worth retrying. It answers false while the manager is
        /// reconnecting, for any message that starts with one of the listed texts, and for a
        /// ValidationException named PackageVersions. Everything else gives true.
        /// </summary>
        private bool MustRetry(Exception e)
        {
            // Checked before anything else, so nothing counts as retryable while a reconnect is in
            // progress.
            if (Manager.IsReconnecting)
            {
                return false;
            }

            // Matching uses String.StartsWith with the current culture, so only messages that
            // begin with exactly this wording are excluded. A message that merely contains one of
            // these texts further in still counts as retryable.
            if (e.Message.StartsWith("Unable to connect to any of the specified MySQL hosts.")
            ||  e.Message.StartsWith("Authentication to host '")
            ||  e.Message.StartsWith("Cannot access destination table '")
            ||  e.Message.StartsWith("Cannot read data; no data found")
            ||  e.Message.StartsWith("Call account '")
            ||  e.Message.StartsWith("The operation has timed out.")
            ||  e.Message.StartsWith("The connection was refused because the user timed out."))
            {
                return false;
            }

            ValidationException validationException;
            // When TryConvert fails or produces null, the method moves on and returns true.
            if (ValidationException.TryConvert(e, out validationException)
            &&  validationException != null)
            {
                // Compared with ordinal, case-sensitive equality, so a differently cased name is
                // still treated as retryable.
                if (string.Equals(validationException.ValidationName, "PackageVersions"))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Records a SQL statement through the manager, but only when the connection type is Names
        /// and WriteInteractions is on. Any exception is traced and swallowed, so registering
        /// cannot make the surrounding operation fail.
        /// </summary>
        private void RegisterInteraction(
                string          sqlStatement
            ,   ParameterList   parameters)
        {
            try
            {
                if (Manager.ConnectionType == ConnectionType.Names)
                {
                    if (Manager.WriteInteractions)
                    {
                        // LastActionSql is saved before the nested manager call and put back
                        // afterwards, so it ends up holding the value it had before registration.
                        string backupLastActionSql = LastActionSql;

                        // The statement text is passed as the sqlcd parameter of the named action,
                        // and the returned count is ignored.
                        int dummy = Manager
                                        .ExecuteAction(
                                            "p_init_rootmodule($sqlcd)"
                                        ,   new ParameterList()
                                            {
                                                {"sqlcd", sqlStatement}
                                            });

                        LastActionSql = backupLastActionSql;
                    }
                }
            } catch (Exception e)
            {
                Trace.WriteLine(
                    string.Format("Registering workspace interaction resulted in exception '{0}'",
                        e));
            }
        }

        /// <summary>
        /// Traces a query's text together with its duration in seconds.
        /// </summary>
        private void LogDuration(
                string actionSql
            ,   double duration)
        {
            if (duration > double.MaxValue)
            {
                string message = "Slow query detected with duration (sec): '{0},{1}', Sql at console or in trace file";
                object[] parameters = new object[2];
                parameters[0] = actionSql;
                parameters[1] = duration.ToString("#0.000").PadLeft(9);

                Trace.TraceWarning(message, parameters);
            } else
            {
                Trace.WriteLine(
                    string.Format("Query '{0}' (sec): {1}",
                        actionSql,
                        duration));
            }
        }

        /// <summary>
        /// Copies an attribute dictionary into a new one. EntityFieldCollection values become
        /// EntityFieldCollectionWrapper, FilterObject values become FilterObjectWrapper, and every
        /// other value is kept as it is. Example: {Fields: coll, Filter: f, PagingSteps: 10}
        /// becomes {Fields: wrapper of coll, Filter: wrapper of f, PagingSteps: 10}. The caller's
        /// dictionary is left unchanged.
        /// </summary>
        private Dictionary<string, object> EncapsulateAttributes(Dictionary<string, object> attributes)
        {
            // A null dictionary comes back as null, not as an empty one.
            if (attributes == null)
            {
                return attributes;
            }

            Dictionary<string, object> result =
                new Dictionary<string, object>();

            foreach (KeyValuePair<string, object> entry in attributes)
            {
                // A null value fails both type tests and reaches the last branch, so it is copied
                // as null rather than wrapped.
                if (entry.Value as EntityFieldCollection != null)
                {
                    EntityFieldCollection coll
                        = (EntityFieldCollection)entry.Value;

                    EntityFieldCollectionWrapper
                        wrapper
                            = new EntityFieldCollectionWrapper(
                                    coll);

                    result
                        .Add(
                            entry.Key
                        ,   wrapper);
                } else
                if (entry.Value as FilterObject != null)
                {
                    FilterObject obj = (FilterObject)entry.Value;

                    FilterObjectWrapper
                        wrapper
                            = new FilterObjectWrapper(
                                    obj);

                    result
                        .Add(entry.Key, wrapper);
                } else
                {
                    // Keys are copied one to one from a dictionary, so Add never sees a duplicate
                    // key here.
                    result
                        .Add(entry.Key, entry.Value);
                }
            }

            return result;
        }

        private Exception HandleException(Exception ex)
        {
            throw ex;
        }

        private const int MAX_NUMBER_OF_TRIES = 5;
        /// <summary>
        /// Backing field read by the ServiceClient property, the catch handlers and
        /// ReInitializeConnection; Close sets it back to null.
        /// </summary>
        private CustomServiceClient serviceClient;

        /// <summary>
        /// Indicates the connection to the server requested on <see cref="Open(Draritix.Data.SerializableConnection,Draritix.Data.ConnectionSetting)"/>.
        /// </summary>
        ///
        public SerializableConnection Connection { get; private set; }
        /// <summary>
        /// Indicates the connection settings to the server requested on <see cref="Open(Draritix.Data.SerializableConnection,Draritix.Data.ConnectionSetting)"/>.
        /// </summary>
        ///
        public SerializableWebserviceSetting Settings { get; private set; }

        /// <summary>
        /// Number of bytes to the server transferred compressed.
        /// </summary>
        public long CompressedBytesPassed
        {
            // Publicly readable, but only code in this assembly can change it.
            get;
            internal set;
        }

        /// <summary>
        /// Number of bytes to the server transferred uncompressed.
        /// </summary>
        public long UnCompressedBytesPassed
        {
            // Publicly readable, but only code in this assembly can change it, as with the
            // compressed counter.
            get;
            internal set;
        }

        /// <summary>
        /// Number of requests answered from cache.
        /// </summary>
        public long CacheHits
        {
            get;
            internal set;
        }

        /// <summary>
        /// Total number of requests sent to the server, whether handled from cache or with executions.
        /// </summary>
        public long TotalRequests
        {
            get;
            internal set;
        }

        private bool IsOpened
        {
            // The gate every operation checks before contacting the server. Close and every
            // failure branch of Open set it to false, and Open reports its value after
            // OpenConnection.
            get;
            set;
        }

        private bool IsRetrying
        {
            // An instance-wide guard shared by all operations. While one call is retrying after a
            // disconnect, any other disconnect on this provider, including one in the nested
            // retry, is not retried again. The call that set the flag clears it in its finally
            // block.
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Retrieves the available connections.
        /// </summary>
        ///
        /// <returns>
        /// Available connections on the server.
        /// </returns>
        public SerializableConnectionsList GetAvailableConnections()
        {
            // Goes through the ServiceClient property. Unlike the operations above it does not
            // check IsOpened, and it calls OpenConnection when the client is null or closed.
            return
                this
                    .ServiceClient
                        .GetAvailableConnections();
        }
    }
}
