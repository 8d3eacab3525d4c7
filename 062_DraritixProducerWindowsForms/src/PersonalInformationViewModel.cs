/*
 * A view model backs the dialog where the user enters first name, last name, work phone, e-mail
 * and gender. The constructor loads these from the global user settings and sets the required
 * flags from the licence rule. Changes to first name, last name and phone each re-run the
 * validation, which builds a combined hint text and the AllFieldsValid flag for the view. The save
 * command checks each field, copies it into the user settings, saves them and asks the window to
 * close. Every close request also logs an Info-level notice before the base close runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

// ReSharper disable once CheckNamespace
namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Presents the model of the window which is shown when the user has to enter personal information.
  /// </summary>
  public class PersonalInformationViewModel : ViewModelBase
  {
    #region Dependency properties

    /// <summary> Register Access-Dependency Property </summary>
    public static readonly DependencyProperty AllowOnlineAssistanceProperty = DependencyProperty.Register("AllowOnlineAssistanceProperty", typeof(Boolean), typeof(PersonalInformationViewModel));

    /// <summary> Register ApplicationIcon-Dependency Property </summary>
    public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty.Register("ApplicationIcon", typeof(ImageSource), typeof(PersonalInformationViewModel));

    /// <summary> Register Gender-Dependency Property </summary>
    public static readonly DependencyProperty GenderProperty = DependencyProperty.Register("Gender", typeof(PersonGender), typeof(PersonalInformationViewModel));

    /// <summary> Register IsGenderVisible-Dependency Property </summary>
    public static readonly DependencyProperty IsGenderVisibleProperty = DependencyProperty.Register("IsGenderVisible", typeof(bool), typeof(PersonalInformationViewModel));

    /// <summary> Register Email-Dependency Property </summary>
    public static readonly DependencyProperty EmailProperty = DependencyProperty.Register("Email", typeof(string), typeof(PersonalInformationViewModel));
    
    /// <summary> Register FirstName-Dependency Property </summary>
    public static readonly DependencyProperty FirstNameProperty = DependencyProperty.Register("FirstName", typeof(string), typeof(PersonalInformationViewModel)
      , new PropertyMetadata(FirstNameChanged_PropertyChanged));
    
    /// <summary> Register LastName-Dependency Property </summary>
    public static readonly DependencyProperty LastNameProperty = DependencyProperty.Register("LastName", typeof(string), typeof(PersonalInformationViewModel)
      , new PropertyMetadata(LastNameChanged_PropertyChanged));
    
    /// <summary> Register PhoneNumber-Dependency Property </summary>
    public static readonly DependencyProperty PhoneNumberProperty = DependencyProperty.Register("PhoneNumber", typeof(string), typeof(PersonalInformationViewModel)
      , new PropertyMetadata(PhoneNumberChanged_PropertyChanged));
    
    /// <summary> Register IsPhoneNumberRequired-Dependency Property </summary>
    public static readonly DependencyProperty IsPhoneNumberRequiredProperty = DependencyProperty.Register("IsPhoneNumberRequired", typeof(bool), typeof(PersonalInformationViewModel));
    
    /// <summary> Register IsFirstNameRequired-Dependency Property </summary>
    public static readonly DependencyProperty IsFirstNameRequiredProperty = DependencyProperty.Register("IsFirstNameRequired", typeof(bool), typeof(PersonalInformationViewModel));
    
    /// <summary> Register IsLastNameRequired-Dependency Property </summary>
    public static readonly DependencyProperty IsLastNameRequiredProperty = DependencyProperty.Register("IsLastNameRequired", typeof(bool), typeof(PersonalInformationViewModel));

    /// <summary> Register AllFieldsValid-Dependency Property (if required) </summary>
    public static readonly DependencyProperty AllFieldsValidIfRequiredProperty = DependencyProperty.Register("AllFieldsValid", typeof(bool), typeof(bool));
    
    /// <summary> Register RequiresUserInformation-Dependency Property </summary>
    public static readonly DependencyProperty RequiresUserInformationProperty = DependencyProperty.Register("RequiresUserInformation", typeof(bool), typeof(bool));

    /// <summary> Register ValidationHint-Dependency Property </summary>
    public static readonly DependencyProperty ValidationHintProperty = DependencyProperty.Register("ValidationHint", typeof(string), typeof(PersonalInformationViewModel));
    
    #endregion

    /// <summary>
    /// Created on first read of SaveCommand and then reused, so bindings always get the same
    /// instance.
    /// </summary>
    private ICommand _saveCommand;
    /// <summary>
    /// Created on first read of RequestSupportCommand and then reused.
    /// </summary>
    private ICommand _requestSupportCommand;
    
    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="owner">Current state.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="isPhoneNumberRequired">Indication if phone number is required.</param>
    /// <param name="isGenderVisible">Indication if gender is visible.</param>
    public PersonalInformationViewModel(GlobalState owner, ExecutionOptions executionOptions
      , bool isPhoneNumberRequired = false
      , bool isGenderVisible = false)
      : base(owner, executionOptions)
    {
      // The icon comes from a shared helper so the dialog shows the same application icon as other
      // windows.
      this.ApplicationIcon = WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);
      IsGenderVisible = isGenderVisible;
      
      // When no UtilityBase.Current instance exists, the null-conditional call yields null and
      // online assistance stays off.
      this.AllowOnlineAssistance = UtilityBase.Current?.IsUserPrivilegedOnlineAssistance(owner, executionOptions) ?? false;
      // Copied once here, so later changes to the licence rule do not reach this dialog.
      this.RequiresUserInformation = LicenseUtility.RequiresUserInformation;
      
      DraritixTrace.WriteLine(owner, executionOptions
        , $"Requires user information: {this.RequiresUserInformation}"
        , "itgenpie006");
      
      // The branches set the three required flags to match the licence rule, so required markers
      // in the view follow it.
      if (LicenseUtility.RequiresUserInformation)
      {
        this.AllFieldsValid = false;
        this.IsPhoneNumberRequired = true;
        this.IsFirstNameRequired = true;
        this.IsLastNameRequired = true;
      }
      else
      {
        this.AllFieldsValid = true;
        this.IsPhoneNumberRequired = false;
        this.IsFirstNameRequired = false;
        this.IsLastNameRequired = false;
      }
      
      // Loading the stored values raises the change callbacks for first name, last name and phone,
      // and each one re-runs the validation.
      GlobalUserSettings globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

      // A change callback fires only when the value really changes, so a null stored name leaves
      // the null default and runs no validation.
      FirstName = globalUserSettings.PersonFirstName;
      LastName = globalUserSettings.PersonLastName;
      Email = globalUserSettings.PersonEmailAddress;
      PhoneNumber  = globalUserSettings.PersonPhoneWorkNumber;

      // Gender is stored as text in the settings and converted to the PersonGender enum here.
      string gender = globalUserSettings.PersonGender;
      
      // When gender is hidden or nothing is stored, it falls back to PersonGender.X, and the save
      // then writes X back.
      if (!isGenderVisible || string.IsNullOrEmpty(gender))
      {
        Gender = PersonGender.X;
      }
      else
      {
        Gender = DataUtility.ConvertTo<PersonGender>(owner, executionOptions, gender);
      }
      
      this.RefreshValidationState();
    }

    /// <summary>
    /// Indication of privileged online assistance.
    /// </summary>
    public bool AllowOnlineAssistance
    {
      get
      {
        // This getter casts the raw GetValue result, so the default of the registered Boolean type
        // is false.
        return (bool)GetValue(AllowOnlineAssistanceProperty);
      }

      set
      {
        this.SetValue(AllowOnlineAssistanceProperty, value);
      }
    }

    /// <summary>
    /// Current person gender.
    /// </summary>
    public PersonGender Gender
    {
      get
      {
        // The enum default applies until the constructor assigns a gender.
        return GetValue<PersonGender>(GenderProperty);
      }

      set
      {
        this.SetValue<PersonGender>(GenderProperty, value);
      }
    }

    /// <summary>
    /// Indication if the gender is visible.
    /// </summary>
    public bool IsGenderVisible
    {
      get
      {
        return GetValue<bool>(IsGenderVisibleProperty);
      }

      set
      {
        this.SetValue<bool>(IsGenderVisibleProperty, value);
      }
    }

    /// <summary>
    /// Current email address.
    /// </summary>
    public string Email
    {
      get
      {
        // E-mail has no change callback, so editing it leaves the validation hint and
        // AllFieldsValid unchanged.
        return GetValue<string>(EmailProperty);
      }

      set
      {
        this.SetValue(EmailProperty, value);
      }
    }
    
    /// <summary>
    /// Current first name.
    /// </summary>
    public string FirstName
    {
      get
      {
        // Writing this property raises FirstNameChanged_PropertyChanged, which refreshes
        // validation.
        return GetValue<string>(FirstNameProperty);
      }

      set
      {
        this.SetValue(FirstNameProperty, value);
      }
    }

    /// <summary>
    /// Indication of the requirement of the first name.
    /// </summary>
    public bool IsFirstNameRequired
    {
      get
      {
        return GetValue<bool>(IsFirstNameRequiredProperty);
      }

      set
      {
        this.SetValue<bool>(IsFirstNameRequiredProperty, value);
      }
    }
    
    /// <summary>
    /// Current last name.
    /// </summary>
    public string LastName
    {
      get
      {
        return GetValue<string>(LastNameProperty);
      }

      set
      {
        this.SetValue(LastNameProperty, value);
      }
    }

    /// <summary>
    /// Indication of the requirement of the last name.
    /// </summary>
    public bool IsLastNameRequired
    {
      get
      {
        return GetValue<bool>(IsLastNameRequiredProperty);
      }

      set
      {
        this.SetValue<bool>(IsLastNameRequiredProperty, value);
      }
    }

    /// <summary>
    /// Current work phone number.
    /// </summary>
    public string PhoneNumber
    {
      get
      {
        // Writing this property raises PhoneNumberChanged_PropertyChanged, which refreshes
        // validation.
        return GetValue<string>(PhoneNumberProperty);
      }

      set
      {
        this.SetValue(PhoneNumberProperty, value);
      }
    }
    
    /// <summary>
    /// Indication of the requirement of the phone number.
    /// </summary>
    public bool IsPhoneNumberRequired
    {
      get
      {
        return GetValue<bool>(IsPhoneNumberRequiredProperty);
      }

      set
      {
        this.SetValue<bool>(IsPhoneNumberRequiredProperty, value);
      }
    }
    

    /// <summary>
    /// The three change callbacks are static, as the dependency property system requires, and reach
    /// the instance by casting d.
    /// </summary>
    private static void FirstNameChanged_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as PersonalInformationViewModel)?.RefreshValidationState();
    }

    private static void LastNameChanged_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as PersonalInformationViewModel)?.RefreshValidationState();
    }
    
    private static void PhoneNumberChanged_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as PersonalInformationViewModel)?.RefreshValidationState();
    }
    
    /// <summary>
    /// When all fields valid if required.
    /// </summary>
    public bool AllFieldsValid
    {
      // This value is only written by the constructor and RefreshValidationState.
      get => GetValue<bool>(AllFieldsValidIfRequiredProperty);

      set
      {
        SetValue(AllFieldsValidIfRequiredProperty, value);

        // After the dependency property write, this also raises the base class property-changed
        // notification under the same name.
        OnPropertyChanged("AllFieldsValid");
      }
    }
    
    /// <summary>
    /// Validation hint to present.
    /// </summary>
    public string ValidationHint
    {
      get => GetValue<string>(ValidationHintProperty);

      set
      {
        SetValue(ValidationHintProperty, value);

        OnPropertyChanged("ValidationHint");
      }
    }
    
    /// <summary>
    /// Indication of the requirement of additional user information.
    /// </summary>
    public bool RequiresUserInformation
    {
      get => GetValue<bool>(RequiresUserInformationProperty);

      set
      {
        SetValue(RequiresUserInformationProperty, value);

        OnPropertyChanged("RequiresUserInformation");
      }
    }
    
    /// <summary> 
    /// Icon of the application.
    /// </summary> 
    public ImageSource ApplicationIcon
    {
      get
      {
        return (ImageSource)GetValue(ApplicationIconProperty);
      }

      set
      {
        this.SetValue(ApplicationIconProperty, value);
      }
    }
    
    /// <summary>
    /// Command invoked when the user wishes to save the settings.
    /// </summary>
    public ICommand SaveCommand => this._saveCommand ?? (this._saveCommand = new RelayCommand(model =>
    {
      // The options come from the producer options for the view model's owner, not from the
      // options given to the constructor.
      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(this.owner, null);

      try
      {
        this.SaveCommand_Execute(this.Owner, executionOptions);
      }
      catch (Exception ex)
      {
        // This outer handler reports Error-level exceptions raised outside SaveCommand_Execute's
        // own catch.
        ApplicationErrorHelper.HandleUnexpectedException(this.owner, executionOptions, null, ex
          , false, null, true, null
          , LoggingLevel.Error, null, null);
      }
    }));

    /// <summary>
    /// Command invoked when the user requests support.
    /// </summary>
    public ICommand RequestSupportCommand
    {
      get
      {
        if (this._requestSupportCommand == null)
        {
          // The command forwards its parameter to RequestSupportCommand_Execute, which ignores it.
          this._requestSupportCommand = new RelayCommand(RequestSupportCommand_Execute);
        }

        return this._requestSupportCommand;
      }
    }
    
    /// <summary>
    /// Command invoked when the user wishes to skip the window; don't save at this moment.
    /// </summary>
    public ICommand SkipCommand { get; set; }
    
    /// <summary>
    /// Each field is checked and then copied to the settings object in turn, so the order decides
    /// which fields are already assigned when a later check fails.
    /// </summary>
    private void SaveCommand_Execute(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        GlobalUserSettings globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

        // A null settings object does not reach the save; the else branch throws, and the catch
        // below reports the error.
        if (globalUserSettings != null)
        {
          string phoneNumber = this.PhoneNumber;
          
          // Validate first, inside the context of the precondition (phone required etc).
          Validation.CheckAcceptablePhoneNumber(owner, executionOptions, phoneNumber, true);

          // The phone number is assigned right after its check, before the other fields are
          // checked.
          globalUserSettings.PersonPhoneWorkNumber = phoneNumber;

          // Validate afterwards, because e-mail address usage is optional.
          
          string email = this.Email;

          // E-mail is checked and stored only when it is non-empty and differs from the stored
          // address. An emptied field therefore keeps the old address.
          if (!string.IsNullOrEmpty(email) && !email.Equals(globalUserSettings.PersonEmailAddress))
          {
            // The check gets the user's last language, so its messages can follow that language.
            Validation.CheckAcceptableEmailAddress(owner, executionOptions, email, true, true, globalUserSettings.LastLanguage);
            
            globalUserSettings.PersonEmailAddress = email;
          }

          string firstName = this.FirstName;

          Validation.CheckAcceptableFirstName(owner, executionOptions, firstName, true);

          globalUserSettings.PersonFirstName = firstName;
          
          string lastName = this.LastName;

          Validation.CheckAcceptableLastName(owner, executionOptions, lastName, true);

          globalUserSettings.PersonLastName = lastName;

          // The enum is turned back into the string form that the constructor reads with
          // ConvertTo.
          string gender = DataBasicUtility.ConvertToString(owner, executionOptions, this.Gender);

          globalUserSettings.PersonGender = gender;

          // The settings are saved only after every check above has finished without an exception.
          UtilityBase.Current.SaveApplicationSettings(owner, executionOptions, false);

          // Closing with true marks a successful save. OnRequestClose still logs its Info notice
          // first.
          this.OnRequestClose(true);
        }
        else
        {
          // Thrown inside the try block, so the catch below reports it and the dialog stays open.
          throw new ValidationException(owner, executionOptions
            , "itgenpie001"
            , DataContext.Current.Translations.fenladex_error_occurred_attempting_save_personal_information_restart_and_try_again);
        }
      }
      catch (Exception ex)
      {
        // Any exception from a check, from the save or from the throw above ends here. Fields
        // assigned before it stay on the settings object, but the save and the close do not run.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex
          , false, null, true, null
          , LoggingLevel.Error, null, null);
      }
    }

    private void RequestSupportCommand_Execute(object parameter)
    {
      UtilityBase.Current.RequestOnlineAssistance(this.owner, this.executionOptions);
    }

    private void RefreshValidationState()
    {
      // Options are fetched again here because this also runs from static change callbacks that
      // have no options of their own.
      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(this.Owner, null);

      // Capacity 3 matches the three fields that can give a hint.
      List<string> hints = new List<string>(3);
      
      // A null hint means the field is acceptable, and any non-null hint counts as a problem, even
      // an empty one.
      string firstNameHint = Validation.GetFirstNameHint(this.Owner, executionOptions, this.FirstName);

      if (firstNameHint != null)
      {
        hints.Add(firstNameHint);
      }
      
      string lastNameHint = Validation.GetLastNameHint(this.Owner, executionOptions, this.LastName);

      if (lastNameHint != null)
      {
        hints.Add(lastNameHint);
      }
      
      string phoneNumberHint = Validation.GetPhoneNumberHint(this.Owner, executionOptions, this.PhoneNumber);

      if (phoneNumberHint != null)
      {
        hints.Add(phoneNumberHint);
      }

      // Hints for first name and phone, for example, give a two-line text; with no hints the text
      // is empty.
      ValidationHint = string.Join(Environment.NewLine, hints);

      // The Is*Required flags are not read here, so validity depends only on whether any hint was
      // produced.
      AllFieldsValid = hints.Count == 0;
    }

    /// <summary>
    /// Invoked upon request to close.
    /// </summary>
    /// <param name="dialogResult">Resulting dialog state.</param>
    protected override void OnRequestClose(bool? dialogResult = null)
    {
      // The owner is read through the Owner property for the handler call, while the exception is
      // built with the owner field.
      GlobalState currentOwner = this.Owner;
      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(this.owner, null);

      // The exception is only built to carry the translated message and code to the logger; it is
      // never thrown.
      Exception cancelException = new ValidationException(this.owner, executionOptions, "itgenpil001", DataContext.Current.Translations.fenladex_pil001_user_message);
      
      // The handler is called at Info level on every close request, including the one after a
      // successful save.
      ApplicationErrorHelper.HandleUnexpectedException(currentOwner, executionOptions, null, cancelException
        , false, null, false, null
        , LoggingLevel.Info, null, null);
      
      // The base close runs last, after the notice is logged.
      base.OnRequestClose(dialogResult);
    }
  }
}
