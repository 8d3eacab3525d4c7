using System;
using System.Diagnostics;

namespace Draritix.Producer.Control
{
	public sealed partial class UdfHub
	{
		/// <summary>
		/// Returns the value of the user component for the last update, or null if the license has not yet been used.
		/// </summary>
		public object GetDraritixControlMdlLastUpdatedBy()
		{
			// The access check runs outside the try block, so a call it rejects by throwing is
			// neither timed nor passed to monitoring.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_last_updated_by");

			// This is never changed in this method, so monitoring always receives false here.
			bool nameSetWillFollow = false;
			// This starts as true and is cleared only once the repository call returns. An
			// exception from that call therefore reaches monitoring flagged as an error.
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			// This is the wall-clock start in UTC for the monitoring record. The duration comes
			// from the stopwatch instead, which changes to the system clock do not affect.
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			// The try has no catch. Exceptions still reach the caller, after the finally block has
			// recorded the call.
			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLastUpdatedBy(ownerStatic, executionOptionsStatic);
				// This is cleared before post-processing, so the flag reflects only the outcome of
				// the repository call.
				isError = false;

				// The return value is computed before the finally block runs, so the elapsed time
				// includes post-processing.
				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				// The stopwatch is stopped before the monitoring call, so time spent recording the
				// call is not counted in the elapsed time.
				stopWatch.Stop();

				// Monitoring receives the raw repository value, not the post-processed output. The
				// logged name is a literal, so renaming the method does not change it.
				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLastUpdatedBy"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the value of the user component for the last update, or null if the license has not yet been used.
		/// </summary>
		public object GetDraritixControlMdlLastUpdatedOn()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_last_updated_on");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLastUpdatedOn(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLastUpdatedOn"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the Version Control System version (commit or branch) used to build the software.
		/// </summary>
		public object GetDraritixControlMdlRepositoryVersion()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. The key and the
			// logged name are separate literals, so a rename has to update both.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_repository_version");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlRepositoryVersion(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlRepositoryVersion"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the build date of the library.
		/// </summary>
		public object GetDraritixControlMdlUsedSoftwareBuildDate()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_used_software_build_date");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlUsedSoftwareBuildDate(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlUsedSoftwareBuildDate"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// End date of the latest built version covered by the license.
		/// </summary>
		public object GetDraritixControlMdlLicenseBuildEndDate()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_build_end_date");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseBuildEndDate(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseBuildEndDate"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Start date of the latest built version covered by the license.
		/// </summary>
		public object GetDraritixControlMdlLicenseBuildStartDate()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_build_start_date");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseBuildStartDate(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseBuildStartDate"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// End date of the license.
		/// </summary>
		public object GetDraritixControlMdlLicenseEndDate()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_end_date");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseEndDate(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseEndDate"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// License codes of the license.
		/// </summary>
		public object GetDraritixControlMdlLicenseLicenseCodes()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_license_codes");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseLicenseCodes(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseLicenseCodes"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// At 70%/90%/100%, users get a notification.
		/// </summary>
		public object GetDraritixControlMdlLicenseNotification()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Whatever the
			// repository returns is post-processed and returned as is; no threshold is applied in
			// this method.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_notification");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseNotification(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseNotification"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Application label used to check limitations.
		/// </summary>
		public object GetDraritixControlMdlLicensePatternApplicationLabel()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_pattern_application_label");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicensePatternApplicationLabel(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicensePatternApplicationLabel"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Maximum number of application users as stated in software license.
		/// </summary>
		public object GetDraritixControlMdlLicensePatternApplicationUsers()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. The count comes
			// back as an object and is not range-checked in this method.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_pattern_application_users");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicensePatternApplicationUsers(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicensePatternApplicationUsers"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Application version used to check limitations.
		/// </summary>
		public object GetDraritixControlMdlLicensePatternApplicationVersion()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_pattern_application_version");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicensePatternApplicationVersion(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicensePatternApplicationVersion"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Installation ID used to check limitations.
		/// </summary>
		public object GetDraritixControlMdlLicensePatternDraretro()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_pattern_draretro");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicensePatternDraretro(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicensePatternDraretro"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Machine name used to check limitations.
		/// </summary>
		public object GetDraritixControlMdlLicensePatternMachineName()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_pattern_machine_name");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicensePatternMachineName(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicensePatternMachineName"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Provider of the license.
		/// </summary>
		public object GetDraritixControlMdlLicenseProvider()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_provider");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseProvider(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseProvider"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Start date of the license.
		/// </summary>
		public object GetDraritixControlMdlLicenseStartDate()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_license_start_date");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlLicenseStartDate(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlLicenseStartDate"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Description of the library.
		/// </summary>
		public object GetDraritixControlMdlUsedSoftwareDescription()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_used_software_description");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlUsedSoftwareDescription(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlUsedSoftwareDescription"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the value of the user component for the model used.
		/// </summary>
		public object GetDraritixControlMdlUsedSoftwareLicenseCode()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_used_software_license_code");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlUsedSoftwareLicenseCode(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlUsedSoftwareLicenseCode"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the value of the user component for the product of the library.
		/// </summary>
		public object GetDraritixControlMdlUsedSoftwareProduct()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_used_software_product");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlUsedSoftwareProduct(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlUsedSoftwareProduct"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the value of the user component for the release of the version used.
		/// </summary>
		public object GetDraritixControlMdlUsedSoftwareRelease()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_used_software_release");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlUsedSoftwareRelease(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlUsedSoftwareRelease"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		/// <summary>
		/// Returns the value of the user component for the tradename of the library.
		/// </summary>
		public object GetDraritixControlMdlUsedSoftwareTrademark()
		{
			// This follows the same steps as GetDraritixControlMdlLastUpdatedBy. Only the
			// permission key, repository getter and logged name differ.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_used_software_trademark");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlMdlUsedSoftwareTrademark(ownerStatic, executionOptionsStatic);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlMdlUsedSoftwareTrademark"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					);
			}
		}

		// +++ BLK functions

		/// <summary>
		/// Indicates whether the block can be used.
		/// </summary>
		public object GetDraritixControlBlkActive(string blk_code)
		{
			// This follows the same steps as the model functions. The only addition is the block
			// code, which goes to the repository and to monitoring.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_active");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				// The block code is passed on as given. This method does not check it for null or
				// empty, so any such handling lies with the repository.
				calculatedValue = UdfRepository.GetDraritixControlBlkActive(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				// After the common arguments come two more, null and then the block code, so each
				// recorded call can be tied to its block.
				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkActive"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Enables the deletion of DOM items.
		/// </summary>
		public object GetDraritixControlBlkAllowDelete(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_allow_delete");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAllowDelete(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAllowDelete"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Enables the insertion of new DOM items.
		/// </summary>
		public object GetDraritixControlBlkAllowInsert(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_allow_insert");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAllowInsert(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAllowInsert"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Enables the modification to DOM items.
		/// </summary>
		public object GetDraritixControlBlkAllowUpdate(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_allow_update");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAllowUpdate(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAllowUpdate"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Offset ±X to use in relation to the anchoring reference argument.
		/// </summary>
		public object GetDraritixControlBlkAnchorOffsetX(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive. The offset is returned
			// as the repository gives it, with no sign or range check here.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_anchor_offset_x");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAnchorOffsetX(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAnchorOffsetX"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Offset ±Y to use in relation to the anchoring reference argument.
		/// </summary>
		public object GetDraritixControlBlkAnchorOffsetY(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive. The offset is returned
			// as the repository gives it, with no sign or range check here.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_anchor_offset_y");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAnchorOffsetY(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAnchorOffsetY"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Offset ±Z to use in relation to the anchoring reference argument.
		/// </summary>
		public object GetDraritixControlBlkAnchorOffsetZ(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive. The offset is returned
			// as the repository gives it, with no sign or range check here.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_anchor_offset_z");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAnchorOffsetZ(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAnchorOffsetZ"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Distance to opposite corner in same direction.
		/// </summary>
		public object GetDraritixControlBlkAnchorToCorner(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_anchor_to_corner");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkAnchorToCorner(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkAnchorToCorner"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Width of the border at the back.
		/// </summary>
		public object GetDraritixControlBlkBorderWidthBehind(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive. The six border-width
			// functions differ only in key, getter and logged name.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_border_width_behind");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkBorderWidthBehind(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkBorderWidthBehind"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Width of the border at the bottom.
		/// </summary>
		public object GetDraritixControlBlkBorderWidthBottom(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_border_width_bottom");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkBorderWidthBottom(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkBorderWidthBottom"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Width of the border at the front.
		/// </summary>
		public object GetDraritixControlBlkBorderWidthFront(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_border_width_front");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkBorderWidthFront(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkBorderWidthFront"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Width of the border at the left.
		/// </summary>
		public object GetDraritixControlBlkBorderWidthLeft(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_border_width_left");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkBorderWidthLeft(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkBorderWidthLeft"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Width of the border at the right.
		/// </summary>
		public object GetDraritixControlBlkBorderWidthRight(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_border_width_right");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkBorderWidthRight(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkBorderWidthRight"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

		/// <summary>
		/// Width of the border at the top.
		/// </summary>
		public object GetDraritixControlBlkBorderWidthTop(string blk_code)
		{
			// This follows the same steps as GetDraritixControlBlkActive, with the block code
			// passed on in the same way.
			this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_border_width_top");

			bool nameSetWillFollow = false;
			bool isError = true;

			// When: not calculated beforehand.
			object calculatedValue = null;
			DateTime monitoringStarted = DateTime.UtcNow;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();

			try
			{
				calculatedValue = UdfRepository.GetDraritixControlBlkBorderWidthTop(ownerStatic, executionOptionsStatic, blk_code);
				isError = false;

				return UdfUtilities.UnwrapUS(calculatedValue);
			}
			finally
			{
				stopWatch.Stop();

				UdfUtilities.HandleExternalAccess(
					ownerStatic
					, executionOptionsStatic
					, "GetDraritixControlBlkBorderWidthTop"
					, null
					, null
					, null
					, monitoringStarted
					, nameSetWillFollow
					, isError
					, stopWatch.Elapsed
					, calculatedValue
					, null
					, blk_code
					);
			}
		}

	}
}
