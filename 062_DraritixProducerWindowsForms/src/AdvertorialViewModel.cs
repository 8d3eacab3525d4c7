/*
 * Builds the bindable state of an advertorial view from an Advertorial record. The constructor
 * translates the record's title, message, picture URL, landing page URLs and button captions into
 * dependency properties. With no record it asks to close at once. Three cached commands each open
 * one translated landing page URL when clicked. Two background tasks started by the constructor
 * sleep for the minimum and maximum display times, then use the dispatcher captured at
 * construction to set CanClose and to request closing. Errors inside the constructor, the
 * commands' try blocks and the tasks' try blocks are reported to the application error handler
 * rather than rethrown.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Presents an advertorial.
    /// </summary>
    public class AdvertorialViewModel : ViewModelBase
    {
        /// <summary>
        /// Dispatcher of the thread that constructed the view model; the delayed tasks run on pool
        /// threads and use it to run their property updates back on that thread.
        /// </summary>
        private Dispatcher _currentDispatcher;

        protected Dispatcher CurrentDispatcher
        {
            get
            {
                return _currentDispatcher;
            }
            private set
            {
                _currentDispatcher = value;
            }
        }

        #region Dependency Properties

        /// <summary>
        /// Registered without metadata, so each property holds its type's default (null for strings
        /// and images, false for booleans) until the constructor sets it.
        /// </summary>
        public static readonly DependencyProperty ApplicationTitleProperty = DependencyProperty
        .Register("ApplicationTitle", typeof(string), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty
        .Register("ApplicationIcon", typeof(ImageSource), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty AdvertorialTitleProperty = DependencyProperty
            .Register("AdvertorialTitle", typeof(string), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty AdvertorialMessageProperty = DependencyProperty
            .Register("AdvertorialMessage", typeof(string), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty AdvertorialPictureProperty = DependencyProperty
            .Register("AdvertorialPicture", typeof(ImageSource), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty ShowAdvertorialButton1Property = DependencyProperty
            .Register("ShowAdvertorialButton1", typeof(bool), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty ShowAdvertorialButton2Property = DependencyProperty
            .Register("ShowAdvertorialButton2", typeof(bool), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty ShowAdvertorialButton3Property = DependencyProperty
            .Register("ShowAdvertorialButton3", typeof(bool), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty AdvertorialButton1Property = DependencyProperty
            .Register("AdvertorialButton1", typeof(string), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty AdvertorialButton2Property = DependencyProperty
            .Register("AdvertorialButton2", typeof(string), typeof(AdvertorialViewModel));

        public static readonly DependencyProperty AdvertorialButton3Property = DependencyProperty
            .Register("AdvertorialButton3", typeof(string), typeof(AdvertorialViewModel));

        /// <summary>
        /// Fallback times used when the advertorial gives no duration: with no minimum, CanClose
        /// turns true after 3000 ms; with no maximum, the close request fires after 15000 ms.
        /// </summary>
        private const int  TheMinimumDisplayMs =  3000; /* 3 seconds = 3.000 ms */
        private const int TheMaximumDisplayMs = 15000; /* 15 seconds = 15.000 ms */

        /// <summary>
        /// Allow closing the advertorial?
        /// </summary>
        public static readonly DependencyProperty CanCloseProperty = DependencyProperty
            .Register("CanClose", typeof(bool), typeof(AdvertorialViewModel));

        #endregion // Dependency Properties

        public AdvertorialViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Advertorial advertorial) : base(owner, executionOptions)
        {
            try
            {
                // Captured first, on the calling thread, so the delayed tasks started at the end
                // of this constructor marshal back to this thread.
                CurrentDispatcher = Dispatcher.CurrentDispatcher;

                ApplicationTitle = GenericUIHelper.FormatWindowTitle(owner, executionOptions, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_advertorial);

                ApplicationIcon = WindowsUIHelper.GetApplicationIconSourceLarge(owner, executionOptions);

                Advertorial = advertorial;

                // With no advertorial, no content property is set and no timer starts; the view
                // model requests closing instead.
                if (Advertorial != null)
                {
                    AdvertorialTitle = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.Title);
                    AdvertorialMessage = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.Message);

                    // The null check is made on the untranslated value; a non-null URL is
                    // translated and the picture is loaded from the result, otherwise a
                    // placeholder image from the application's resources is used.
                    if (Advertorial.PicturePixelatedUrl != null)
                    {
                        AdvertorialPicture = WpfUtility.GetWPFImageSourceFromUrl(owner, executionOptions, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.PicturePixelatedUrl), false);
                    }
                    else
                    {
                        AdvertorialPicture = UtilityBase
                            .Current
                            .CreateWpfImageSourceFromResourceUri(
                                owner,
                executionOptions,
                                "/Resources/no_advertorial_64.png");
                    }

                    // A button is shown only when its translated landing page URL is neither null
                    // nor empty; for example, a URL that translates to "" hides button 1.
                    ShowAdvertorialButton1 = !String.IsNullOrEmpty(((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.LandingPage1Url));
                    ShowAdvertorialButton2 = !String.IsNullOrEmpty(((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.LandingPage2Url));
                    ShowAdvertorialButton3 = !String.IsNullOrEmpty(((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.LandingPage3Url));

                    // The generic learn-more caption replaces a caption only when its translation
                    // returns null; an empty translation stays empty.
                    AdvertorialButton1 = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.Action1Text) ?? Draritix.Producer.Data.DataContext.Current.Translations.fenladex_learn_more;
                    AdvertorialButton2 = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.Action2Text) ?? Draritix.Producer.Data.DataContext.Current.Translations.fenladex_learn_more;
                    AdvertorialButton3 = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.Action3Text) ?? Draritix.Producer.Data.DataContext.Current.Translations.fenladex_learn_more;

                    // Wait as far as the advertorial said.

                    DisableButton1WithDelay((advertorial.MinimumDisplayDurationSec * 1000) ?? TheMinimumDisplayMs);

                    // As with the minimum above, a null duration makes the product null, so ??
                    // picks the constant: a MaximumDisplayDurationSec of 10 gives 10000 ms before
                    // the close request, while null gives 15000 ms. The two timers run
                    // independently, so a maximum below the minimum requests closing before
                    // CanClose is set.
                    DisableButton2WithDelay((advertorial.MaximumDisplayDurationSec * 1000) ?? TheMaximumDisplayMs);
                }
                else
                {
                    // Requests closing with false, whereas the maximum-time task passes true.
                    OnRequestClose(false);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the setup are reported, not rethrown, so construction completes
                // with whatever properties were already set; if the throw came before the timers
                // started, no automatic close follows.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        #region Title

        /// <summary>
        /// Each property below is a typed wrapper over its registered dependency property, read and
        /// written through the base class's GetValue and SetValue, with no state of its own.
        /// </summary>
        public string ApplicationTitle
        {
            get
            {
                return GetValue<string>(ApplicationTitleProperty);
            }
            set
            {
                SetValue<string>(ApplicationTitleProperty, value);
            }
        }

        #endregion // Title

        #region Icon

        public ImageSource ApplicationIcon
        {
            get
            {
                return GetValue<ImageSource>(ApplicationIconProperty);
            }
            set
            {
                SetValue<ImageSource>(ApplicationIconProperty, value);
            }
        }

        #endregion Icon

        public string AdvertorialTitle
        {
            get
            {
                return GetValue<string>(AdvertorialTitleProperty);
            }
            set
            {
                SetValue<string>(AdvertorialTitleProperty, value);
            }
        }

        public string AdvertorialMessage
        {
            get
            {
                return GetValue<string>(AdvertorialMessageProperty);
            }
            set
            {
                SetValue<string>(AdvertorialMessageProperty, value);
            }
        }

        public ImageSource AdvertorialPicture
        {
            get
            {
                return GetValue<ImageSource>(AdvertorialPictureProperty);
            }
            set
            {
                SetValue<ImageSource>(AdvertorialPictureProperty, value);
            }
        }

        public bool ShowAdvertorialButton1
        {
            get
            {
                return GetValue<bool>(ShowAdvertorialButton1Property);
            }
            set
            {
                SetValue<bool>(ShowAdvertorialButton1Property, value);
            }
        }

        public bool ShowAdvertorialButton2
        {
            get
            {
                return GetValue<bool>(ShowAdvertorialButton2Property);
            }
            set
            {
                SetValue<bool>(ShowAdvertorialButton2Property, value);
            }
        }

        public bool ShowAdvertorialButton3
        {
            get
            {
                return GetValue<bool>(ShowAdvertorialButton3Property);
            }
            set
            {
                SetValue<bool>(ShowAdvertorialButton3Property, value);
            }
        }

        public string AdvertorialButton1
        {
            get
            {
                return GetValue<string>(AdvertorialButton1Property);
            }
            set
            {
                SetValue<string>(AdvertorialButton1Property, value);
            }
        }

        public string AdvertorialButton2
        {
            get
            {
                return GetValue<string>(AdvertorialButton2Property);
            }
            set
            {
                SetValue<string>(AdvertorialButton2Property, value);
            }
        }

        public string AdvertorialButton3
        {
            get
            {
                return GetValue<string>(AdvertorialButton3Property);
            }
            set
            {
                SetValue<string>(AdvertorialButton3Property, value);
            }
        }

        // CanClose - Boolean

        /// <summary>
        /// Allow closing the advertorial?
        /// </summary>
        public bool CanClose
        {
            // Set to true by the first delayed task once the minimum display time has passed;
            // nothing in this class sets it back to false.
            get
            {
                return GetValue<bool>(CanCloseProperty);
            }
            set
            {
                SetValue<bool>(CanCloseProperty, value);
            }
        }

        /// <summary>
        /// Held in a plain field rather than a dependency property; set once in the constructor and
        /// read again by the commands on each click.
        /// </summary>
        private Advertorial _advertorial;

        public Advertorial Advertorial
        {
            get
            {
                return _advertorial;
            }
            private set
            {
                _advertorial = value;
            }
        }

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached, so its getter returns the same
        /// instance from then on.
        /// </summary>
        private ICommand _advertorialButton1Command;
        private ICommand _advertorialButton2Command;
        private ICommand _advertorialButton3Command;

        public ICommand AdvertorialButton1Command
        {
            get
            {
                return _advertorialButton1Command ?? (_advertorialButton1Command = new RelayCommand(p =>
                {
                    // Options are fetched afresh on each execution instead of reusing those passed
                    // to the constructor.
                    ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

                    try
                    {
                        // The landing page URL is translated at click time, not at construction.
                        // If the view model was built without an advertorial, reading
                        // LandingPage1Url throws, and that exception also goes to the error
                        // handler.
                        WindowsUIHelper.OpenUrl(owner, executionOptions, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.LandingPage1Url), true);
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
                    }
                }, null));
            }
        }

        public ICommand AdvertorialButton2Command
        {
            get
            {
                return _advertorialButton2Command ?? (_advertorialButton2Command = new RelayCommand(p =>
                {
                    ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

                    try
                    {
                        // Same as the first command, but for the second landing page URL.
                        WindowsUIHelper.OpenUrl(owner, executionOptions, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.LandingPage2Url), true);
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
                    }
                }, null));
            }
        }

        public ICommand AdvertorialButton3Command
        {
            get
            {
                return _advertorialButton3Command ?? (_advertorialButton3Command = new RelayCommand(p =>
                {
                    ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

                    try
                    {
                        // Same as the first command, but for the third landing page URL.
                        WindowsUIHelper.OpenUrl(owner, executionOptions, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, Advertorial.LandingPage3Url), true);
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
                    }
                }, null));
            }
        }

        #endregion Commands

        /// <summary>
        /// Runs on a pool thread. It blocks that thread for the given milliseconds, then sets
        /// CanClose synchronously through the captured dispatcher. Thread.Sleep sleeps forever for
        /// -1 and throws for other negative values; that exception is caught and reported.
        /// </summary>
        private void DisableButton1WithDelay(int milliseconds)
        {
            Task.Run(() =>
            {
                ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

                try
                {
                    Thread.Sleep(milliseconds);

                    // The property change must happen on the dispatcher's thread, hence Invoke
                    // rather than setting CanClose directly on this pool thread.
                    CurrentDispatcher.Invoke(() =>
                        CanClose = true);
                }
                catch (Exception e)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
                }
            });
        }

        /// <summary>
        /// Same timing pattern as the first task, but after the maximum display time it requests
        /// closing with true. No cancellation is wired in, so the request still fires when the time
        /// is up even if the view was closed earlier.
        /// </summary>
        private void DisableButton2WithDelay(int milliseconds)
        {
            Task.Run(() =>
            {
                ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

                try
                {
                    Thread.Sleep(milliseconds);

                    CurrentDispatcher.Invoke(() =>
                        OnRequestClose(true));
                }
                catch (Exception e)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
                }
            });
        }
    }
}
