using System; 
using System.Collections.Generic; 
using Draritix.Producer.Windows.Forms; 

namespace Draritix.Producer.Composition {
	
	/// <summary>
	/// Represents an in-memory model of the drawing the add-in is used in.
	/// </summary>
	public interface IAddInMediator : IProducerAddInMediator
	{
		/// <summary>
		/// Current file, where empty when none selected.
		/// </summary>
		string CurrentOpenFile { get; }

		/// <summary>
		/// Publish generated code to target. Subject to settings of add-in concerned with what target is chosen.
		/// Possibly requests for file to save. Closes source document when expected.
		/// </summary>
		/// <returns>Is completed.</returns>
		bool Publish(bool closeSourceDocument);

		/// <summary>
		/// Source repository underlying governing models.
		/// </summary>
		Draritix.Producer.Composition.icn_database_v Repository { get; }

		/// <summary>
		/// Currently selected model.
		/// </summary>
		Draritix.Producer.Composition.icn_models_v Model { get; }

		/// <summary>
		/// Command line parameters.
		/// </summary>
		List<Draritix.Producer.Composition.icn_parameters_v> Parameters { get; }

		/// <summary>
		/// Mode switch for run mode.
		/// </summary>
		void StartMode(ExternalFeatureMode mode);

		/// <summary>
		/// Mode switch for run mode.
		/// </summary>
		void EndMode(ExternalFeatureMode mode);

		/// <summary>
		/// Takes a file name for the reference.
		/// </summary>
		void					RegisterVbaReference(string fileName);

		/// <summary>
		/// The macro is passed as a single string.
		/// </summary>
		void					ExecuteMacro(string macro);

	}
	
	
	/// <summary>
	/// Event names are plain strings, each equal to its constant's name, so hook handlers compare
	/// them by text. Changing a value stops matching any code that uses the old text.
	/// </summary>
	public static class HookEventType {
		public const string SelectedModelChanged	= "SelectedModelChanged";
		public const string SelectedModelOpened		= "SelectedModelOpened";
		public const string SyncDownload			= "SyncDownload";
		public const string SyncUpload				= "SyncUpload";
		public const string SelectedBlockChanged	= "SelectedBlockChanged";
		public const string SelectedRowChanged		= "SelectedRowChanged";
		public const string RowAdd					= "RowAdd";
		public const string RowDelete				= "RowDelete";
		public const string SelectedFieldChanged	= "SelectedFieldChanged";
		public const string FieldChanged			= "FieldChanged";
	}
	
	/// <summary>
	/// None is no mode. Undefined (no mode, as None) and Reset are the modes that the Composition
	/// engine's ModelCache sets and unsets.
	/// </summary>
	public enum ExternalFeatureMode {
		None,
		Undefined = None,
		Reset
	}
		
	/// <summary>
	/// Unlike EventHandler, the handler returns a result of type R to the raiser. The arguments
	/// must derive from EventArgs.
	/// </summary>
	public delegate R ResultEventHandler<R,E>(object sender, E eventArgs) where E : EventArgs;
}
