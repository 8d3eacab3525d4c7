/*
 * Read-only lookups into the cached model, meant to be called as user-defined functions:
 * model-level fields come from ModelCache.Model, block fields and custom parameters are found by
 * code in ModelCache.Settings, and two further calls run an XPath query or serialize the whole
 * settings repository. Every static method except GetDraritixControlVersion first asks
 * UdfUtilities.HasModelLoaded and returns an NA wrapper tagged NAOrigin.MissingModel when that
 * check fails. Some getters then require a privilege through Utility.Current.IsUserPrivileged and
 * return a plain refusal string without it, while block and parameter getters return null for an
 * unknown code. Any exception is passed to UdfUtilities.HandleUdfException and turned into an
 * error wrapper value tagged ErrOrigin.Exception, so a getter returns normally whether it succeeds
 * or fails.
 */
#nullable enable
using System;

using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.ADF;
using Draritix.Producer.ADFParser;
using Draritix.Producer.ExcelODBC;
using Draritix.Producer.Plugin;
using Draritix.Producer.Control;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// UDF repository for the Control.
    /// </summary>
    public partial class UdfRepository
                                : UdfBase
    {
        /// <summary>
        /// The provider.
        /// </summary>
        public override string Provider
        {
            get
            {
                // Yields null, so this repository reports no provider to anything reading Provider
                // through the UdfBase type.
                return null;
            }
        }

        /// <summary>
        /// The Control version.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A version string.</returns>
        public static object GetDraritixControlVersion(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // No model check here, unlike every other static getter in this class; the version
            // comes from Basics.Application, so this call answers even when no model has been
            // loaded yet.
            try
            {
                // The false and null arguments are passed as they stand, and whatever
                // GetApplicationVersion returns is handed back unchanged as the function's result.
                return Basics.Application.GetApplicationVersion(owner
                                         , executionOptions
                                         , false
                                         , null
                                        );
            }
            catch (System.Exception ex)
            {
                // The exception goes to the shared handler first, and the getter still returns
                // normally afterwards with an error value instead of rethrowing; only an exception
                // thrown by the handler itself would leave this method.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // The answer carries this getter's own code, itgenuck111, and a generic message;
                // the specific cause travels separately as the exception text in the last argument
                // below.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck111", "Error on execution.");

                // ErrOrigin.Exception tags the result as coming from a thrown exception;
                // string.Format with "{0}" calls ex.ToString(), so the text holds the exception
                // type, message and stack trace, not just Message.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The model code.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A model code string.</returns>
        public static object GetDraritixControlMdlCode(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model-level getter with no privilege check: the only gate is whether a model is
            // loaded, after which the cached model's field is returned as it is.
            try
            {
                // The loaded-model check runs before ModelCache.Model is read, so it decides the
                // result for a workbook with no model before any field access takes place.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                // IsSuccess false means no usable model; hmlca is kept so its reason can travel
                // with the NA result instead of being lost.
                if (!hmlca.IsSuccess)
                {
                    // No model yields an NA wrapper tagged NAOrigin.MissingModel rather than an
                    // error value, carrying the failed check answer hmlca; the two null arguments
                    // are passed as they stand.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_code as stored in the cached model; a null field comes back as null
                // rather than as an NA.
                return ModelCache.Model.mdl_code;
            }
            catch (System.Exception ex)
            {
                // Any exception from the model check or the field read ends up here, including one
                // raised while reading ModelCache.Model.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer for the exception path, tagged with this getter's code itgenuck059 so the
                // failure can be told apart from those of its neighbours.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck059", "Error on execution.");

                // Same error wrapper shape as the version getter: ErrOrigin.Exception, null in the
                // fourth position, the answer above and the full ex.ToString() text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On after connect database.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnAfterConnectDatabase(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Event procedure run after the database connection. It is gated by the privilege name
            // 'fenladex_control_repository_mdl_license', the same name the licence getters use.
            try
            {
                // The model check comes before the privilege check, so a caller with no model
                // loaded gets the MissingModel NA whether or not they hold the privilege.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA path for a missing model; nothing about privileges has been asked yet at
                    // this point.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Asks Utility.Current whether the current user holds the privilege; owner and
                // executionOptions are passed through unchanged so the answer is scoped to this
                // call's context.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // A refusal is returned as an ordinary string, not as an NA or error wrapper,
                    // so the caller receives text of the same type a stored procedure would be;
                    // HandleUdfException is not called on this path.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Reached only when both checks pass; for example, a user with a model loaded but
                // without the privilege stops at the refusal text above and never gets here.
                return ModelCache.Model.mdl_on_after_connect_database;
            }
            catch (System.Exception ex)
            {
                // Exceptions from either the model check or the privilege check also arrive here,
                // not only those from reading the field.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer tagged with itgenuck112 for this getter's exception path.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck112", "Error on execution.");

                // The exception text is built with ex.ToString(), so any inner exception thrown by
                // the privilege lookup is included in the returned error value.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On after download.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnAfterDownload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Event procedure run after a download. It is guarded the same way as the other model
            // event getters: model first, then the 'fenladex_control_repository_mdl_license'
            // privilege.
            try
            {
                // Same three-stage shape as the connect-database getter: model check, privilege
                // check, then field read, each stage able to end the call early.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // With no model loaded the result is the MissingModel NA, whatever the
                    // caller's privileges are.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // The privilege is asked for only once a model is confirmed, so the privilege
                // lookup never runs for workbooks without a model.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // The refusal message names the privilege it was missing; it comes back as
                    // plain text and does not pass through the error wrapper.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns the stored after-download procedure text; a null field comes back as
                // null.
                return ModelCache.Model.mdl_on_after_download;
            }
            catch (System.Exception ex)
            {
                // The handler sees every exception raised in the try block, including one from
                // IsUserPrivileged.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // This getter's exception answer is tagged itgenuck113.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck113", "Error on execution.");

                // The error value wraps the full exception text, so the caller sees more than the
                // generic message held in the answer.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On after workbook open.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnAfterOpenWorkbook(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Privileged model getter: a model must be loaded and the user must hold the named
            // privilege before the stored procedure text is returned.
            try
            {
                // Runs first; if the model check itself throws, control jumps to the catch block
                // and no privilege lookup happens.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // The MissingModel NA here outranks any privilege outcome because the
                    // privilege check below has not run yet.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text is returned without touching ModelCache.Model, so a denied
                    // caller learns nothing about the stored procedure, not even whether it is
                    // empty.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_on_after_open_workbook as stored; the getter does not run the
                // procedure, only hands back its text.
                return ModelCache.Model.mdl_on_after_open_workbook;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled and converted; the getter never rethrows to its caller.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck061 for this getter's exception path.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck061", "Error on execution.");

                // ErrOrigin.Exception plus the full exception text form the returned error value.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On change partition.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnAfterPartitionChange(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Same model-then-privilege gate as the other event procedure getters, applied here to
            // the partition change procedure.
            try
            {
                // The model must be loaded before anything else is asked.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // A missing model yields the NA wrapper, carrying hmlca as its reason.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Plain refusal text when the privilege is missing; the caller gets a string,
                    // not an NA or error wrapper.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns the stored partition change procedure text as it is.
                return ModelCache.Model.mdl_on_after_partition_change;
            }
            catch (System.Exception ex)
            {
                // All exceptions raised in the try block are routed to the shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // This exception answer carries "Error occurred." as its message, worded
                // differently from the "Error on execution." used by most getters here, together
                // with the code itgenuck065.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck065", "Error occurred.");

                // The full exception text is wrapped into the returned error value.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On after sync.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnAfterSync(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Guarded like the other event procedure getters: a loaded model first, then the
            // privilege, then the field.
            try
            {
                // Model check first; its answer decides whether the later steps run at all.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model, tagged NAOrigin.MissingModel.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // The refusal string is the only result a caller without the privilege can
                    // receive when a model is loaded.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns the stored after-sync procedure text.
                return ModelCache.Model.mdl_on_after_sync;
            }
            catch (System.Exception ex)
            {
                // Exceptions in any of the three stages end up here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck114.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck114", "Error on execution.");

                // Error value carrying ErrOrigin.Exception and ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On after upload.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnAfterUpload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Event procedure getter for the upload step, under the same two checks as the rest of
            // its group.
            try
            {
                // Model check before anything reads the cached model.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA result when no model is loaded; the privilege is not consulted.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for callers without the privilege; nothing is read from the
                    // model on this path.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_on_after_upload as stored in the cached model.
                return ModelCache.Model.mdl_on_after_upload;
            }
            catch (System.Exception ex)
            {
                // The shared handler receives the exception before the error value is built.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer tagged itgenuck115.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck115", "Error on execution.");

                // The error value carries the exception's full text for diagnosis.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On before workbook close.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnBeforeCloseWorkbook(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Privileged model getter for the close-workbook procedure; the order of checks is the
            // same as in the other event getters.
            try
            {
                // Confirms a model is loaded first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA with NAOrigin.MissingModel when it is not.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Without the privilege the caller receives this message as a plain string
                    // result.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns the stored before-close procedure text.
                return ModelCache.Model.mdl_on_before_close_workbook;
            }
            catch (System.Exception ex)
            {
                // Exception path: handler first, then the error value.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck116.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck116", "Error on execution.");

                // Wraps the exception text with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On before download.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnBeforeDownload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Event procedure getter for the before-download step, gated by a loaded model and
            // then the licence privilege.
            try
            {
                // The model check runs ahead of the privilege lookup.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // No model gives the MissingModel NA.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // A missing privilege returns this text instead of the procedure.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_on_before_download as stored.
                return ModelCache.Model.mdl_on_before_download;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck117.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck117", "Error on execution.");

                // Error value built from the exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On before sync.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnBeforeSync(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Before-sync procedure getter under the same model and privilege gate.
            try
            {
                // Model presence is checked first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for a user lacking the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns the stored before-sync procedure text.
                return ModelCache.Model.mdl_on_before_sync;
            }
            catch (System.Exception ex)
            {
                // The handler receives any exception thrown above.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck060.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck060", "Error on execution.");

                // Returned error value with the full exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// On before upload.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlMdlOnBeforeUpload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Before-upload procedure getter, the last of the model event getters; gated like the
            // others.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA with the check answer when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is absent.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_on_before_upload as stored.
                return ModelCache.Model.mdl_on_before_upload;
            }
            catch (System.Exception ex)
            {
                // Exception handling via the shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck118.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck118", "Error on execution.");

                // Error value carrying ErrOrigin.Exception and the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The model name.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A name string.</returns>
        public static object GetDraritixControlMdlName(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model-level getter without a privilege gate; any user with a model loaded can read
            // the name.
            try
            {
                // Only the loaded-model check stands between the caller and the field.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // No model gives the MissingModel NA.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_name as stored; an empty or null name is passed back unchanged.
                return ModelCache.Model.mdl_name;
            }
            catch (System.Exception ex)
            {
                // Exceptions are routed to the shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck119.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck119", "Error on execution.");

                // Error value built from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The model version.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A version string.</returns>
        public static object GetDraritixControlMdlVersion(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model version as stored in the model. This differs from the Control version returned
            // by GetDraritixControlVersion. There is no privilege check.
            try
            {
                // Requires only a loaded model.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA with NAOrigin.MissingModel when no model is loaded;
                    // GetDraritixControlVersion, by contrast, would still answer in that state.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_version as stored in the cached model, with no formatting or
                // conversion applied.
                return ModelCache.Model.mdl_version;
            }
            catch (System.Exception ex)
            {
                // Exceptions go to the shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck120.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck120", "Error on execution.");

                // The error value includes the full exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Author contact data.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A contact data string.</returns>
        public static object GetDraritixControlMdlAuthorContactData(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model-level getter with no privilege gate, returning the author contact data held in
            // the cached model.
            try
            {
                // Loaded-model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_author_contact_data unchanged; this getter does not parse or
                // reformat it.
                return ModelCache.Model.mdl_author_contact_data;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // This answer uses "Error occurred." as its message and the code itgenuck066.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck066", "Error occurred.");

                // Error value with ErrOrigin.Exception and the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Version handle mode.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A revision mode string.</returns>
        public static object GetDraritixControlMdlRevisionMode(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model-level getter that turns the stored revision mode into text before returning
            // it.
            try
            {
                // Model check before the field is read.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // ToString is applied, so the caller always receives text, not the field's raw
                // value; the conversion runs inside the try, so any failure in it is reported
                // through the catch block.
                return ModelCache.Model.mdl_revision_mode.ToString();
            }
            catch (System.Exception ex)
            {
                // Exceptions from the check, the read or the conversion land here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck121.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck121", "Error on execution.");

                // Error value carrying the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Changes outside blocks are allowed.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlMdlAllowChangesOutsideBlocks(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model-level flag getter with no privilege gate.
            try
            {
                // Loaded-model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when the check fails.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // The flag is returned as stored, without conversion, unlike the revision mode
                // getter, which calls ToString.
                return ModelCache.Model.mdl_allow_changes_outside_blocks_flag;
            }
            catch (System.Exception ex)
            {
                // Shared handler for exceptions.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck122.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck122", "Error on execution.");

                // Error value with the full exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The comment.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A comment.</returns>
        public static object GetDraritixControlMdlComment(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the model's free-text comment once a model is confirmed.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_comment is returned as stored; a null comment gives null, not an NA.
                return ModelCache.Model.mdl_comment;
            }
            catch (System.Exception ex)
            {
                // Exceptions are routed to the shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck067.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck067", "Error occurred.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Has already asked for parameters.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlMdlAlreadyAskedForParameters(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model-level flag getter, requiring only a loaded model.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns the already-asked flag as stored; this getter only reads it and never
                // sets it.
                return ModelCache.Model.mdl_already_asked_for_parameters_flag;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck123.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck123", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Date last downloaded.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date string.</returns>
        public static object GetDraritixControlMdlDateLastDownloaded(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Date field getter; returns whatever value the cached model holds, with no
            // formatting.
            try
            {
                // Loaded-model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_date_last_downloaded is returned as is; a value type would be boxed into
                // object here, and how it displays is up to the caller.
                return ModelCache.Model.mdl_date_last_downloaded;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck124.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck124", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Date last opened.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date string.</returns>
        public static object GetDraritixControlMdlDateLastOpened(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Date field getter for the last-opened date, gated only by a loaded model.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_date_last_opened unchanged.
                return ModelCache.Model.mdl_date_last_opened;
            }
            catch (System.Exception ex)
            {
                // Shared exception handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck125.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck125", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Date last updated.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date string.</returns>
        public static object GetDraritixControlMdlDateLastUpdated(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the last-updated date held in the cached model.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_date_last_updated is returned unchanged.
                return ModelCache.Model.mdl_date_last_updated;
            }
            catch (System.Exception ex)
            {
                // Exceptions are routed to the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck126.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck126", "Error on execution.");

                // Error value with the full exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Date last uploaded.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date string.</returns>
        public static object GetDraritixControlMdlDateLastUploaded(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the last-uploaded date held in the cached model.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_date_last_uploaded is returned unchanged.
                return ModelCache.Model.mdl_date_last_uploaded;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck127.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck127", "Error on execution.");

                // Error value built from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The instructions.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>An instructions string.</returns>
        public static object GetDraritixControlMdlInstructions(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Text getter for the model instructions; no privilege gate.
            try
            {
                // Loaded-model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_instructions as stored, however long it is; no truncation happens
                // here.
                return ModelCache.Model.mdl_instructions;
            }
            catch (System.Exception ex)
            {
                // Exceptions go to the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck128.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck128", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The last used connection name.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A connection name.</returns>
        public static object GetDraritixControlMdlLastConnectionName(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the last connection name stored in the model, with no privilege gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_last_connection_name is returned as stored; no connection is opened or
                // tested by this getter.
                return ModelCache.Model.mdl_last_connection_name;
            }
            catch (System.Exception ex)
            {
                // Shared handler for exceptions.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck129.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck129", "Error on execution.");

                // Error value from the exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Last opened by user.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A user login.</returns>
        public static object GetDraritixControlMdlLastOpenedBy(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the stored user that last opened the model.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_last_opened_by is returned unchanged.
                return ModelCache.Model.mdl_last_opened_by;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck130.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck130", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Last opened on date.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlLastOpenedOn(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the stored last-opened-on value.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_last_opened_on is returned as stored; it is a field separate from
                // mdl_date_last_opened, and each getter reads only its own field.
                return ModelCache.Model.mdl_last_opened_on;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck131.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck131", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Last updated by user.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A user login.</returns>
        public static object GetDraritixControlMdlLastUpdatedBy(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the stored user that last updated the model.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_last_updated_by is returned unchanged.
                return ModelCache.Model.mdl_last_updated_by;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck132.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck132", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Last updated on date.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlLastUpdatedOn(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the stored last-updated-on value.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_last_updated_on is returned as is, independent of mdl_date_last_updated.
                return ModelCache.Model.mdl_last_updated_on;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck133.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck133", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Repository version.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A version string.</returns>
        public static object GetDraritixControlMdlRepositoryVersion(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns the repository version held in the model; only a loaded model is required.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_repository_version is returned as stored; no comparison with the running
                // application's version is made here.
                return ModelCache.Model.mdl_repository_version;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck134.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck134", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// When used software was build.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlUsedSoftwareBuildDate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Returns a stored build date of the software recorded in the model.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // mdl_used_software_build_date is returned unchanged.
                return ModelCache.Model.mdl_used_software_build_date;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck135.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck135", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// License build end date.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlLicenseBuildEndDate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licence build end date. It is one of the licence getters gated by
            // 'fenladex_control_repository_mdl_license'.
            try
            {
                // First licence field getter; like the event procedure getters, it checks for a
                // model before asking about the privilege.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // No model gives the MissingModel NA; the licence privilege is not consulted.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // The privilege lookup; with a model loaded but no privilege, the caller gets the
                // refusal text below instead of the date.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal returned as plain text; no field of the model is read on this path.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_build_end_date as stored, without comparing it to the
                // current date.
                return ModelCache.Model.mdl_license_build_end_date;
            }
            catch (System.Exception ex)
            {
                // Exceptions from any stage reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck136.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck136", "Error on execution.");

                // Error value carrying the full exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// License build start date.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlLicenseBuildStartDate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licence getter guarded by a loaded model and then the licence privilege.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is absent.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_build_start_date unchanged; pairing it with the end date is
                // left to the caller.
                return ModelCache.Model.mdl_license_build_start_date;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck137.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck137", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// License end date.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlLicenseEndDate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licence end date getter under the same two checks.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Plain refusal text for callers without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_end_date as stored; this getter performs no expiry test.
                return ModelCache.Model.mdl_license_end_date;
            }
            catch (System.Exception ex)
            {
                // Exceptions go to the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck138.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck138", "Error on execution.");

                // Error value from the exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Licensed codes.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A list of code strings.</returns>
        public static object GetDraritixControlMdlLicenseLicenseCodes(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licensed codes getter, gated by a loaded model and the licence privilege.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is missing.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_license_codes in whatever form it is stored; no splitting
                // into separate codes happens here.
                return ModelCache.Model.mdl_license_license_codes;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck139.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck139", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// License notification mode.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A notification mode.</returns>
        public static object GetDraritixControlMdlLicenseNotification(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licence notification getter behind the model and privilege checks.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for a user without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_notification as stored, with no conversion to text, unlike
                // the revision mode getter.
                return ModelCache.Model.mdl_license_notification;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck140.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck140", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Licensed pattern application label.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A label.</returns>
        public static object GetDraritixControlMdlLicensePatternApplicationLabel(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licensed pattern getter for the application label, guarded like the other licence
            // getters.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is missing.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_pattern_appl_label as stored; the pattern is not matched
                // against anything here.
                return ModelCache.Model.mdl_license_pattern_appl_label;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck141.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck141", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Licensed pattern application users.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A users pattern.</returns>
        public static object GetDraritixControlMdlLicensePatternApplicationUsers(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licensed pattern getter for application users.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for callers without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_pattern_appl_users unchanged; no user is tested against the
                // pattern by this getter.
                return ModelCache.Model.mdl_license_pattern_appl_users;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck142.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck142", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Licensed pattern application version.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A version pattern.</returns>
        public static object GetDraritixControlMdlLicensePatternApplicationVersion(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licensed pattern getter for the application version.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is absent.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_pattern_appl_version as stored, without evaluating it
                // against the running version.
                return ModelCache.Model.mdl_license_pattern_appl_version;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck143.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck143", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Licensed pattern DRARETRO.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>An DRARETRO pattern.</returns>
        public static object GetDraritixControlMdlLicensePatternDraretro(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licensed DRARETRO pattern, under the licence privilege.
            try
            {
                // Model check first, so the privilege named in the comment above is only consulted
                // once a model exists.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA with NAOrigin.MissingModel.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for a user lacking the licence privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_pattern_draretro as stored.
                return ModelCache.Model.mdl_license_pattern_draretro;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck144.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck144", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Licensed pattern machine name.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A machine name pattern.</returns>
        public static object GetDraritixControlMdlLicensePatternMachineName(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licensed machine-name pattern getter, guarded by model and privilege.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is missing.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_pattern_machine_name unchanged; no machine name is compared
                // here.
                return ModelCache.Model.mdl_license_pattern_machine_name;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck145.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck145", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// License provider.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A provider string.</returns>
        public static object GetDraritixControlMdlLicenseProvider(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licence provider getter under the licence privilege; unrelated to the Provider
            // property of this class, which yields null.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for callers without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_provider as stored in the model.
                return ModelCache.Model.mdl_license_provider;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck146.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck146", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// License start date.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlMdlLicenseStartDate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Licence start date getter, the last of the mdl_license_* getters, all of which sit
            // behind the same privilege.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is absent.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Returns mdl_license_start_date unchanged; no comparison with the end date or
                // with today happens here.
                return ModelCache.Model.mdl_license_start_date;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck147.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck147", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The description for which this model was build.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A software description.</returns>
        public static object GetDraritixControlMdlUsedSoftwareDescription(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Used-software getters need only a loaded model; none of them calls IsUserPrivileged.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_used_software_description as stored.
                return ModelCache.Model.mdl_used_software_description;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck148.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck148", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The used software license code.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A software license code.</returns>
        public static object GetDraritixControlMdlUsedSoftwareLicenseCode(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Used-software licence code getter; unlike the mdl_license_* getters, it has no
            // privilege check, so any caller with a model loaded receives the value.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_used_software_license_code unchanged.
                return ModelCache.Model.mdl_used_software_license_code;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck149.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck149", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The product used to build this model.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A product name.</returns>
        public static object GetDraritixControlMdlUsedSoftwareProduct(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Used-software product getter, gated only by a loaded model.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_used_software_product as stored.
                return ModelCache.Model.mdl_used_software_product;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck150.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck150", "Error on execution.");

                // Error value from the exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The release of the used software.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A release string.</returns>
        public static object GetDraritixControlMdlUsedSoftwareRelease(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Used-software release getter with no privilege gate.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_used_software_release unchanged; it is read from the model, not from
                // the running application as GetDraritixControlVersion is.
                return ModelCache.Model.mdl_used_software_release;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck151.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck151", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Full trademark.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A trademark string.</returns>
        public static object GetDraritixControlMdlUsedSoftwareTrademark(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Used-software trademark getter, gated only by a loaded model.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_used_software_trademark as stored.
                return ModelCache.Model.mdl_used_software_trademark;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck152.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck152", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Model author.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A author string.</returns>
        public static object GetDraritixControlMdlAuthor(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model author getter; only a loaded model is required.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_author unchanged; the contact data sits in a separate field with its
                // own getter.
                return ModelCache.Model.mdl_author;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck153.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck153", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Model company.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A company string.</returns>
        public static object GetDraritixControlMdlCompany(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model company getter with no privilege gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_company as stored.
                return ModelCache.Model.mdl_company;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck154.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck154", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The description.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A description.</returns>
        public static object GetDraritixControlMdlDescription(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // Model description getter, gated only by a loaded model.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_description unchanged.
                return ModelCache.Model.mdl_description;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck155.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck155", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Copyright.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A copyright string.</returns>
        public static object GetDraritixControlMdlCopyright(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Returns mdl_copyright as stored.
                return ModelCache.Model.mdl_copyright;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck062.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck062", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Gets the value of model repository property through an XPath 1.0 query.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="query">The query.</param>
        /// <returns>The value.</returns>
        public static object GetDraritixControlMdlXPathQuery(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string query)
        {
            // Free-form query against the model repository. It has its own privilege,
            // 'fenladex_control_repository_mdl_xpath', separate from the licence privilege, because
            // the query can reach any part of the repository.
            try
            {
                // The model check runs before the query is even looked at, so with no model loaded
                // an invalid query still yields the MissingModel NA rather than an error.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA result for a missing model; the query string is not used on this path.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Checks the xpath privilege; holding the licence privilege alone does not pass
                // this check, because a different name is asked for.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_xpath")
                   )
                {
                    // Plain refusal text naming the xpath privilege; the query is never run for a
                    // user without it.
                    return "Not authorized for function 'fenladex_control_repository_mdl_xpath'.";
                }

                // The query is passed as given to Utility.Current.ExecuteXPathQuery and its result
                // returned unchanged; parsing and evaluating it happen there, so a malformed query
                // surfaces as an exception caught below.
                return Utility.Current.ExecuteXPathQuery(owner, executionOptions, query);
            }
            catch (System.Exception ex)
            {
                // A failing query reaches the shared handler like any other exception.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck156.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck156", "Error on execution.");

                // The error value carries ex.ToString(), so the caller sees the query failure's
                // own message and stack trace.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The current custom parameter value.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="prr_code">The prr_code.</param>
        /// <returns>A value.</returns>
        public static object GetDraritixControlPrrValue(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string prr_code)
        {
            // Parameter getter with no privilege gate: a loaded model, then a lookup of the
            // parameter by its code.
            try
            {
                // Model check first; a missing model outranks an unknown parameter code.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model; prr_code has not been looked at yet.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Looks up prr_code in ModelCache.Settings through ModelRepository; the code is
                // passed on unchanged, so any matching rules, such as case handling, belong to
                // GetParameterByCode.
                iea_parameters_v? param = ModelRepository.GetParameterByCode(owner, executionOptions, ModelCache.Settings, prr_code);

                // An unknown code yields null, not an NA, so the two outcomes differ: no model
                // gives the MissingModel NA, while a loaded model with an unknown code gives null.
                if (param == null)
                {
                    // Plain null is returned, and HandleUdfException is not involved for an
                    // unknown code.
                    return null;
                }

                // The value is computed by Utility.Current.ParameterValue from the parameter
                // record, not read from a field here, so any defaulting or conversion happens in
                // that call.
                return Utility.Current.ParameterValue(param);
            }
            catch (System.Exception ex)
            {
                // Exceptions from the lookup or from ParameterValue land here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck157.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck157", "Error on execution.");

                // Error value with the full exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// A custom parameter description.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="prr_code">The prr_code.</param>
        /// <returns>A definition.</returns>
        public static object GetDraritixControlPrrDescription(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string prr_code)
        {
            // Parameter description getter, using the same lookup as the value getter but
            // returning a stored field instead of a computed value.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Finds the parameter by prr_code in the cached settings.
                iea_parameters_v? param = ModelRepository.GetParameterByCode(owner, executionOptions, ModelCache.Settings, prr_code);

                // No matching parameter gives null; with nullable reference types enabled, this
                // test also lets the compiler treat param as non-null below.
                if (param == null)
                {
                    // Null for an unknown code, distinct from the NA returned for a missing model.
                    return null;
                }

                // Returns prr_description as stored.
                return param.prr_description;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck158.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck158", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Block comment.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The blk_code.</param>
        /// <returns>A comment.</returns>
        public static object GetDraritixControlBlkComment(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block getter pattern: a loaded model, then a block lookup by code, then one field of
            // the block record; no privilege gate on this one.
            try
            {
                // Model check before the block lookup.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model; blk_code is not looked at.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Looks up blk_code in ModelCache.Settings through ModelRepository.GetBlockByCode;
                // the code is passed on as given.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // An unknown block code gives null rather than an NA; for example, a code matching
                // no block in a loaded model returns null, while the same call with no model
                // returns the MissingModel NA.
                if (param == null)
                {
                    // Plain null for an unknown block; no error value is built.
                    return null;
                }

                // Returns blk_comment as stored in the block record.
                return param.blk_comment;
            }
            catch (System.Exception ex)
            {
                // Exceptions from the lookup or field read go to the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck159.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck159", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Block singular label.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An label.</returns>
        public static object GetDraritixControlBlkLabelSingular(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block label getter, no privilege gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code in the cached settings.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown code leads to a null result.
                if (param == null)
                {
                    // Null for a block that does not exist.
                    return null;
                }

                // Returns blk_label_singular; the plural label has its own getter,
                // GetDraritixControlBlkLabelPlural.
                return param.blk_label_singular;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck160.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck160", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Active block.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlBlkActive(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block active flag getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Finds the block by blk_code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // No block means a null result.
                if (param == null)
                {
                    // Null rather than a flag value, so the caller cannot read an unknown block as
                    // inactive.
                    return null;
                }

                // Returns blk_active_flag as stored, without converting it to text or a boolean.
                return param.blk_active_flag;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck161.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck161", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Allow delete.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The blk_code.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlBlkAllowDelete(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block flag getter for deletion; only a loaded model and a known block are required.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_allow_delete_flag as stored; the instead-of-delete trigger is a
                // separate, privileged getter.
                return param.blk_allow_delete_flag;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck162.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck162", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Allow insert.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlBlkAllowInsert(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block flag getter for insertion.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null result for a missing block.
                    return null;
                }

                // Returns blk_allow_insert_flag unchanged.
                return param.blk_allow_insert_flag;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck163.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck163", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Allow update.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The blk_code.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlBlkAllowUpdate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block flag getter for updates.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_allow_update_flag as stored.
                return param.blk_allow_update_flag;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck164.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck164", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Horizontal anchor offset.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The blk_code.</param>
        /// <returns>An offset number.</returns>
        public static object GetDraritixControlBlkAnchorOffsetX(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of the anchor offset getters, one per axis; each reads a single coordinate of
            // the block record.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than zero, so an unknown block is not mistaken for a zero
                    // offset.
                    return null;
                }

                // Returns blk_anchor_offset_x; a numeric value is boxed into object and keeps the
                // type the record declares.
                return param.blk_anchor_offset_x;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck165.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck165", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Vertical anchor offset.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The blk_code.</param>
        /// <returns>An offset number.</returns>
        public static object GetDraritixControlBlkAnchorOffsetY(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Anchor offset getter for the Y axis.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block, not zero.
                    return null;
                }

                // Returns blk_anchor_offset_y unchanged.
                return param.blk_anchor_offset_y;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck166.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck166", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Segment offset.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An offset number.</returns>
        public static object GetDraritixControlBlkAnchorOffsetZ(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Anchor offset getter for the Z axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a zero offset.
                    return null;
                }

                // Returns blk_anchor_offset_z as stored.
                return param.blk_anchor_offset_z;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck167.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck167", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Anchor to block corner.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A corner name.</returns>
        public static object GetDraritixControlBlkAnchorToCorner(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Anchor corner getter; unlike the offset getters, it converts its field to text.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block, returned before ToString could be called on
                    // anything.
                    return null;
                }

                // ToString turns the stored corner value into text, so the caller receives a
                // string rather than the raw field; the conversion runs inside the try, so a
                // failure in it reaches the catch block.
                return param.blk_anchor_to_corner.ToString();
            }
            catch (System.Exception ex)
            {
                // Exceptions from lookup or conversion are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck168.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck168", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Width behind.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A width.</returns>
        public static object GetDraritixControlBlkBorderWidthBehind(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of six border width getters, one per side of the block; each returns its own
            // field unchanged.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a zero width.
                    return null;
                }

                // Returns blk_border_width_behind as stored.
                return param.blk_border_width_behind;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck169.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck169", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Width at bottom.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A width.</returns>
        public static object GetDraritixControlBlkBorderWidthBottom(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Border width getter for the bottom side.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_border_width_bottom unchanged.
                return param.blk_border_width_bottom;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck170.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck170", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Width in front.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A width.</returns>
        public static object GetDraritixControlBlkBorderWidthFront(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Border width getter for the front side.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_border_width_front as stored.
                return param.blk_border_width_front;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck171.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck171", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Width at left.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A width.</returns>
        public static object GetDraritixControlBlkBorderWidthLeft(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Border width getter for the left side.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_border_width_left unchanged.
                return param.blk_border_width_left;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck172.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck172", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Width at right.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A width.</returns>
        public static object GetDraritixControlBlkBorderWidthRight(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Border width getter for the right side.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_border_width_right as stored.
                return param.blk_border_width_right;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck173.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck173", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Width at top.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A width.</returns>
        public static object GetDraritixControlBlkBorderWidthTop(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Border width getter for the top side, the last of the six.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_border_width_top unchanged.
                return param.blk_border_width_top;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck174.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck174", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Constraint horizontal maximum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An constraint number.</returns>
        public static object GetDraritixControlBlkConstrainMaxX(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of six constraint getters, a maximum and a minimum per axis; none of them
            // checks that a minimum is below its maximum.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a numeric bound.
                    return null;
                }

                // Returns blk_constrain_max_x as stored.
                return param.blk_constrain_max_x;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck175.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck175", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Constraint vertical maximum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An constraint number.</returns>
        public static object GetDraritixControlBlkConstrainMaxY(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Constraint maximum on the Y axis.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_constrain_max_y unchanged.
                return param.blk_constrain_max_y;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck176.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck176", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Constraint third dimension maximum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An constraint number.</returns>
        public static object GetDraritixControlBlkConstrainMaxZ(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Constraint maximum on the Z axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_constrain_max_z as stored.
                return param.blk_constrain_max_z;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck177.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck177", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Constraint horizontal minimum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An constraint number.</returns>
        public static object GetDraritixControlBlkConstrainMinX(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Constraint minimum on the X axis.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_constrain_min_x unchanged.
                return param.blk_constrain_min_x;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck178.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck178", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Constraint vertical minimum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An constraint number.</returns>
        public static object GetDraritixControlBlkConstrainMinY(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Constraint minimum on the Y axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_constrain_min_y as stored.
                return param.blk_constrain_min_y;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck179.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck179", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Constraint third dimension minimum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An constraint number.</returns>
        public static object GetDraritixControlBlkConstrainMinZ(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Constraint minimum on the Z axis, the last of the constraint getters.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_constrain_min_z unchanged.
                return param.blk_constrain_min_z;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck180.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck180", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Position horizontal maximum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An position number.</returns>
        public static object GetDraritixControlBlkCurrentMaxX(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of six current-extent getters; they return the stored values and compute
            // nothing from the block's layout.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a position.
                    return null;
                }

                // Returns blk_current_max_x as stored; a width would have to be worked out by the
                // caller, for example max 12 and min 3 give 12 - 3 + 1 = 10 positions if both ends
                // count.
                return param.blk_current_max_x;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck181.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck181", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Position vertical maximum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An position number.</returns>
        public static object GetDraritixControlBlkCurrentMaxY(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Current maximum on the Y axis.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_current_max_y unchanged.
                return param.blk_current_max_y;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck182.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck182", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Position third dimension maximum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An position number.</returns>
        public static object GetDraritixControlBlkCurrentMaxZ(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Current maximum on the Z axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_current_max_z as stored.
                return param.blk_current_max_z;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck183.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck183", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }
        /// <summary>
        /// Position horizontal minimum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An position number.</returns>
        public static object GetDraritixControlBlkCurrentMinX(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Current minimum on the X axis.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_current_min_x unchanged.
                return param.blk_current_min_x;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck184.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck184", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Position vertical minimum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An position number.</returns>
        public static object GetDraritixControlBlkCurrentMinY(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Current minimum on the Y axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_current_min_y as stored.
                return param.blk_current_min_y;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck185.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck185", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Position third dimension minimum.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An position number.</returns>
        public static object GetDraritixControlBlkCurrentMinZ(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Current minimum on the Z axis, the last of the extent getters.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_current_min_z unchanged.
                return param.blk_current_min_z;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck186.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck186", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Download order.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An block sequence number.</returns>
        public static object GetDraritixControlBlkDownloadOrder(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Download order getter; returns the stored sequence number of one block without
            // ranking it against the others.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than an order number.
                    return null;
                }

                // Returns blk_download_order as stored; two blocks with the same number are not
                // detected here.
                return param.blk_download_order;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck187.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck187", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Fixed position.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlBlkFixedPosition(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Fixed-position getter for a block.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_fixed_position unchanged, without converting it to text.
                return param.blk_fixed_position;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck188.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck188", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Layout done.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A flag string.</returns>
        public static object GetDraritixControlBlkHasDoneLayout(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Layout-done getter for a block.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block, so it cannot be read as "layout not done".
                    return null;
                }

                // Returns blk_has_done_layout as stored; this getter does not run a layout.
                return param.blk_has_done_layout;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck189.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck189", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Identifier.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A identifier string.</returns>
        public static object GetDraritixControlBlkId(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Returns the stored identifier of the block found by code.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code; the identifier returned below belongs to the record this
                // lookup finds.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_id unchanged; it is the value GetDraritixControlBlkIdAnchorTo
                // reports for blocks anchored to this one, if they store the same kind of
                // identifier.
                return param.blk_id;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck190.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck190", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Identifier of the block to be anchored to.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A block identifier.</returns>
        public static object GetDraritixControlBlkIdAnchorTo(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Anchor target getter; it returns an identifier and does not resolve it to a block.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_id_anchor_to as stored; to follow it, a caller has to match it
                // against blk_id values itself.
                return param.blk_id_anchor_to;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck191.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck191", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Instead of delete trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkInsteadOfDelete(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block instead-of-delete trigger. The block trigger getters share the privilege
            // 'fenladex_control_repository_mdl_license'.
            try
            {
                // Model check first; for block trigger getters the order is model, then privilege,
                // then block lookup.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded, before the privilege or the block code is looked
                    // at.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege check before the block lookup; for example, a user without the
                // privilege asking about a block code that does not exist gets the refusal text,
                // not null.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal as plain text; no block lookup takes place on this path.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup runs only for privileged callers.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null, even for a privileged caller.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_instead_of_delete, the stored procedure text, without running it.
                return param.blk_instead_of_delete;
            }
            catch (System.Exception ex)
            {
                // Exceptions from any of the three stages reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck192.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck192", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Instead of insert trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkInsteadOfInsert(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Trigger getter for inserts, gated like the delete trigger getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege check before the block lookup, so a refused caller gets the same text
                // whether or not the block exists.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Plain refusal text for a user without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup for privileged callers only.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                if (param == null)
                {
                    // Null for an unknown block.
                    return null;
                }

                // Returns blk_instead_of_insert as stored.
                return param.blk_instead_of_insert;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck193.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck193", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Instead of update trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkInsteadOfUpdate(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Trigger getter for updates, the last of the instead-of getters.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege check precedes the lookup here as well.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text; the block code is never looked up.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                if (param == null)
                {
                    // Null for an unknown block.
                    return null;
                }

                // Returns blk_instead_of_update unchanged.
                return param.blk_instead_of_update;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck194.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck194", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Row number of last transaction seen.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A row number.</returns>
        public static object GetDraritixControlBlkLastTransactionSeen(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block getter for the last transaction seen, with no privilege gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a row number, so it cannot be read as row zero.
                    return null;
                }

                // Returns blk_last_transaction_seen as stored.
                return param.blk_last_transaction_seen;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck195.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck195", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Layout area.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A area.</returns>
        public static object GetDraritixControlBlkLayoutRange(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Layout range getter for a block.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_layout_range as stored; no range is resolved against a sheet here.
                return param.blk_layout_range;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck196.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck196", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Named range borders.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A list of names.</returns>
        public static object GetDraritixControlBlkNamedRangeBorder(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Named range getter for the block border.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_named_range_border unchanged; whether the name exists anywhere is
                // not checked.
                return param.blk_named_range_border;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck197.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck197", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Named range data.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A list of names.</returns>
        public static object GetDraritixControlBlkNamedRangeData(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Named range getter for the block data.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_named_range_data as stored.
                return param.blk_named_range_data;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck198.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck198", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// After download trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkOnAfterDownload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block-level event procedure getter; it takes the same privilege gate as the
            // model-level event getters, then looks up the block.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is missing; the block is not looked up.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup runs only after both checks pass.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block, reached only by a privileged caller.
                    return null;
                }

                // Returns blk_on_after_download, the block's stored procedure text, separate from
                // the model-level mdl_on_after_download.
                return param.blk_on_after_download;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck199.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck199", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// After upload trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkOnAfterUpload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block after-upload procedure getter, model first, then privilege, then block.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for callers without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_on_after_upload unchanged.
                return param.blk_on_after_upload;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck200.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck200", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Before download trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkOnBeforeDownload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block before-download procedure getter under the same gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is absent.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_on_before_download as stored.
                return param.blk_on_before_download;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck201.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck201", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Before upload trigger.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A procedure code.</returns>
        public static object GetDraritixControlBlkOnBeforeUpload(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Block before-upload procedure getter, the last of the block event getters.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for a user without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_on_before_upload unchanged.
                return param.blk_on_before_upload;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck202.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck202", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Primary key expression.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A list of primary key fields.</returns>
        public static object GetDraritixControlBlkPrimaryKeyExpression(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Primary key expression getter; no privilege gate, unlike the select clause getters.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_primary_key_expression as stored, without splitting it into separate
                // fields.
                return param.blk_primary_key_expression;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck203.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck203", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Full primary key expression.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A list of primary key fields.</returns>
        public static object GetDraritixControlBlkPrimaryKeyExpressionRealName(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Second primary key expression getter, reading a different field of the same record.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_primary_key_expression_real_name; it is stored separately and not
                // derived here from blk_primary_key_expression.
                return param.blk_primary_key_expression_real_name;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck204.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck204", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Repeat the columns along first or second dimension.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A repeat direction.</returns>
        public static object GetDraritixControlBlkRepeatColumnsAlong(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of four repeat setting getters; each converts its field to text before
            // returning it.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block, returned before any ToString call.
                    return null;
                }

                // ToString gives the caller text rather than the raw stored value; the call sits
                // inside the try, so a failure in it reaches the catch block.
                return param.blk_repeat_columns_along.ToString();
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck205.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck205", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Repeat the columns in direction inserted or copied.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A repeat direction.</returns>
        public static object GetDraritixControlBlkRepeatColumnsDirection(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Column repeat direction getter, converting its field to text.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_repeat_columns_direction as text through ToString.
                return param.blk_repeat_columns_direction.ToString();
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck206.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck206", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Repeat the rows along first or second dimension.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A repeat direction.</returns>
        public static object GetDraritixControlBlkRepeatRowsAlong(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Row repeat axis getter, converting its field to text.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_repeat_rows_along as text.
                return param.blk_repeat_rows_along.ToString();
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck207.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck207", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Repeat the rows in direction inserted or copied.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A repeat direction.</returns>
        public static object GetDraritixControlBlkRepeatRowsDirection(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Row repeat direction getter, the last of the four repeat getters.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_repeat_rows_direction as text through ToString.
                return param.blk_repeat_rows_direction.ToString();
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck208.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck208", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Business object in the select clause.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A list of names.</returns>
        public static object GetDraritixControlBlkSelectBusinessObject(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of the privileged query-part getters for a block; model, privilege and block
            // lookup run in that order.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required, checked before the
                // lookup.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text; because the check precedes the lookup, it is the same for
                    // known and unknown block codes.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup for privileged callers only.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_select_business_object as stored.
                return param.blk_select_business_object;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck209.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck209", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Select clause of the SELECT statement to retrieve data.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A SQL select clause.</returns>
        public static object GetDraritixControlBlkSelectClause(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Select clause getter behind the licence privilege.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for callers without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_select_clause as stored; no SQL is built or run by this getter.
                return param.blk_select_clause;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck210.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck210", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Where clause of the SELECT statement to retrieve data.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A SQL where clause without the where keyword.</returns>
        public static object GetDraritixControlBlkSelectFilterClause(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Filter clause getter behind the licence privilege.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text when the privilege is missing.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_select_filter_clause unchanged; no keyword is added here.
                return param.blk_select_filter_clause;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck211.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck211", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Order by clause of the SELECT statement to retrieve data.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A SQL order by without the order by keywords.</returns>
        public static object GetDraritixControlBlkSelectOrderingClause(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Ordering clause getter behind the licence privilege.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text for a user without the privilege.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_select_ordering_clause as stored, with no keywords added.
                return param.blk_select_ordering_clause;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck212.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck212", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// The SQL mode.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A SQL mode.</returns>
        public static object GetDraritixControlBlkSqlMode(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // SQL mode getter; unlike the clause getters around it, it has no privilege gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Converts blk_sql_mode to text with ToString, so the caller receives a string.
                return param.blk_sql_mode.ToString();
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck213.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck213", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// SQL statement to be used.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A SQL statement.</returns>
        public static object GetDraritixControlBlkSqlStatement(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            try
            {
                // Model check first, ahead of the privilege check noted below.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Privilege 'fenladex_control_repository_mdl_license' is required, checked before the
                // lookup.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_license")
                   )
                {
                    // Refusal text; because the check precedes the lookup, known and unknown block
                    // codes get the same answer.
                    return "Not authorized for function 'fenladex_control_repository_mdl_license'.";
                }

                // Block lookup for privileged callers.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_sql_statement as stored; the statement is not run or validated here.
                return param.blk_sql_statement;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck214.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck214", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Horizontal start position.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An start number.</returns>
        public static object GetDraritixControlBlkStartPositionX(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of three start position getters, one per axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a position.
                    return null;
                }

                // Returns blk_start_position_x as stored.
                return param.blk_start_position_x;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck110.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck110", "Error occurred.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Vertical start position.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An start number.</returns>
        public static object GetDraritixControlBlkStartPositionY(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Start position getter for the Y axis.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_start_position_y unchanged.
                return param.blk_start_position_y;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck109.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck109", "Error occurred.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Starting position on the third dimension.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>An start number.</returns>
        public static object GetDraritixControlBlkStartPositionZ(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Start position getter for the Z axis.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_start_position_z as stored.
                return param.blk_start_position_z;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck107.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck107", "Error occurred.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// First time synchronized.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlBlkDateFirstSynchronization(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of the block statistics getters; they return the counters and timings stored
            // in the block record and compute nothing themselves.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block, distinct from a block whose date field is itself
                    // null.
                    return null;
                }

                // Returns blk_stat_date_first_sync as stored.
                return param.blk_stat_date_first_sync;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck108.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck108", "Error occurred.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Latest synchronized.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A date.</returns>
        public static object GetDraritixControlBlkDateLastSynchronization(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Latest synchronization date getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_date_last_sync unchanged.
                return param.blk_stat_date_last_sync;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck106.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck106", "Error occurred.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Successful downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkDownloadsSuccess(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Successful download count getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a count of zero.
                    return null;
                }

                // Returns blk_stat_downloads_success as stored; a failure count would be the
                // caller's subtraction, for example 10 total minus 7 successful gives 3.
                return param.blk_stat_downloads_success;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck215.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck215", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Total downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkDownloadsTotal(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Total download count getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_downloads_total unchanged.
                return param.blk_stat_downloads_total;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck216.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck216", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Downloaded rows.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkRowsDownloaded(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Downloaded row count getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_rows_downloaded as stored.
                return param.blk_stat_rows_downloaded;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck217.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck217", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Uploaded rows.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkRowsUploaded(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Uploaded row count getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_rows_uploaded unchanged.
                return param.blk_stat_rows_uploaded;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck218.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck218", "Error on execution.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time last downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkDownloadsLastMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of the download timing getters; all of them return stored millisecond values
            // as they are.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than zero milliseconds.
                    return null;
                }

                // Returns blk_stat_time_ms_downloads_last as stored.
                return param.blk_stat_time_ms_downloads_last;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck219.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck219", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time maximum downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkDownloadsMaxMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Maximum download time getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_downloads_max unchanged.
                return param.blk_stat_time_ms_downloads_max;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck230.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck230", "Error on execution.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time minimum downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkDownloadsMinMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Minimum download time getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_downloads_min as stored.
                return param.blk_stat_time_ms_downloads_min;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck231.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck231", "Error on execution.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time cumulative successful downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkDownloadsSuccessTotalMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Cumulative time of successful downloads.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_downloads_success_total unchanged; an average would be
                // the caller's division, for example 1200 ms over 4 successful downloads gives 300
                // ms.
                return param.blk_stat_time_ms_downloads_success_total;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck232.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck232", "Error on execution.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time cumulative downloads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkDownloadsTotalMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Cumulative time of all downloads.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_downloads_total as stored.
                return param.blk_stat_time_ms_downloads_total;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck100.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck100", "Error occurred.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time last uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkUploadsLastMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // First of the upload timing getters, mirroring the download ones.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than zero milliseconds.
                    return null;
                }

                // Returns blk_stat_time_ms_uploads_last unchanged.
                return param.blk_stat_time_ms_uploads_last;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck101.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck101", "Error occurred.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time maximum uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkUploadsMaxMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Maximum upload time getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_uploads_max as stored.
                return param.blk_stat_time_ms_uploads_max;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck102.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck102", "Error occurred.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time minimum uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkUploadsMinMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Minimum upload time getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_uploads_min unchanged.
                return param.blk_stat_time_ms_uploads_min;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck098.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck098", "Error occurred.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time cumulative successful uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkUploadsSuccessTotalMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Cumulative time of successful uploads.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_uploads_success_total as stored.
                return param.blk_stat_time_ms_uploads_success_total;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck103.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck103", "Error occurred.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Time cumulative uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A time in ms.</returns>
        public static object GetDraritixControlBlkUploadsTotalMs(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Cumulative time of all uploads.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_time_ms_uploads_total unchanged.
                return param.blk_stat_time_ms_uploads_total;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck099.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck099", "Error occurred.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Successful uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkUploadsSuccess(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Successful upload count getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than a zero count.
                    return null;
                }

                // Returns blk_stat_uploads_success as stored.
                return param.blk_stat_uploads_success;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck104.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck104", "Error occurred.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Total uploads.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkUploadsTotal(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Total upload count getter, the last of the statistics getters.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_stat_uploads_total unchanged.
                return param.blk_stat_uploads_total;
            }
            catch (System.Exception ex)
            {
                // Exceptions reach the handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck097.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck097", "Error occurred.");

                // Error value from ex.ToString().
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Full transacion expression.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A transcation expression.</returns>
        public static object GetDraritixControlBlkTransactionExpression(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Transaction expression getter, with no privilege gate.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_transaction_expression as stored.
                return param.blk_transaction_expression;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck096.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck096", "Error occurred.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Proper transaction expression.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A transcation expression.</returns>
        public static object GetDraritixControlBlkTransactionExpressionRealName(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Second transaction expression getter, reading a separately stored field.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_transaction_expression_real_name; it is not derived here from
                // blk_transaction_expression.
                return param.blk_transaction_expression_real_name;
            }
            catch (System.Exception ex)
            {
                // Shared handler.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck105.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck105", "Error occurred.");

                // Error value with ErrOrigin.Exception.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Upload order for multiple areas.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A number.</returns>
        public static object GetDraritixControlBlkUploadOrder(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Upload order getter, the counterpart of the download order getter.
            try
            {
                // Model check first.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA when no model is loaded.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null rather than an order number.
                    return null;
                }

                // Returns blk_upload_order as stored; it is not compared with blk_download_order
                // or with other blocks.
                return param.blk_upload_order;
            }
            catch (System.Exception ex)
            {
                // Exceptions are handled here.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck095.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck095", "Error occurred.");

                // Error value from the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }

        /// <summary>
        /// Plural label.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blk_code">The Control block code.</param>
        /// <returns>A label.</returns>
        public static object GetDraritixControlBlkLabelPlural(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions
                                    , string blk_code)
        {
            // Plural label getter, paired with the singular label getter.
            try
            {
                // Model check.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA for a missing model.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Block lookup by code.
                iea_blocks_v? param = ModelRepository.GetBlockByCode(owner, executionOptions, ModelCache.Settings, blk_code);

                // Unknown block leads to null.
                if (param == null)
                {
                    // Null for a missing block.
                    return null;
                }

                // Returns blk_label_plural as stored.
                return param.blk_label_plural;
            }
            catch (System.Exception ex)
            {
                // Exception path.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Answer uses "Error occurred." with the code itgenuck094.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck094", "Error occurred.");

                // Error value with the exception text.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }


        /// <summary>
        /// The model repository in its serialized form.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>A serialized model repository.</returns>
        public static object GetDraritixControlModelRepository(Basics.GlobalState owner
                                    , Basics.ExecutionOptions executionOptions)
        {
            // The whole settings repository as one serialized string. It has its own privilege,
            // 'fenladex_control_repository_mdl_xml', separate from the licence and xpath privileges,
            // because the string includes every field the narrower getters guard.
            try
            {
                // Model check first, so with no model loaded the caller gets the NA before any
                // serialization is attempted.
                UdfCheckAnswer hmlca = UdfUtilities.HasModelLoaded(owner, executionOptions);
                if (!hmlca.IsSuccess)
                {
                    // NA with NAOrigin.MissingModel.
                    return UdfUtilities.GetExcelErrorWrapperNA(
                            owner
                            , executionOptions
                            , NAOrigin.MissingModel
                            , null
                            , hmlca
                            , null
                    );
                }

                // Asks for the xml privilege only; the licence and xpath privileges do not satisfy
                // this check.
                if (!Utility.Current.IsUserPrivileged(owner
                        , executionOptions
                        , "fenladex_control_repository_mdl_xml")
                   )
                {
                    // Refusal returned as plain text naming the xml privilege; Serialize is never
                    // called for a refused caller.
                    return "Not authorized for function 'fenladex_control_repository_mdl_xml'.";
                }

                // Serializes ModelCache.Settings, the same store the block and parameter lookups
                // read, into the single value returned; the format is whatever Serialize produces.
                return ModelCache.Settings.Serialize();
            }
            catch (System.Exception ex)
            {
                // A failure while serializing reaches the shared handler like any other exception.
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                // Tagged itgenuck053.
                UdfCheckAnswer uca = new UdfCheckAnswer(false, "itgenuck053", "Error on execution.");

                // Error value carrying ErrOrigin.Exception and the full exception text, including
                // any serialization error message.
                return UdfUtilities.GetExcelErrorWrapperValue(owner
                        , executionOptions
                        , ErrOrigin.Exception
                        , null
                        , uca
                        , string.Format("{0}", ex)
                );
            }
        }
    }
}
