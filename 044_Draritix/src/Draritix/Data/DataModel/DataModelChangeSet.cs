using System.Collections.Generic;


namespace Draritix.Data.DataModel;

/// <summary>
/// A change set: statements gathered under one checksum, run together or not at all.
/// </summary>
/// <remarks>
/// A change set is offered in a phase; <see cref="Checksum"/> covers its statements.
/// </remarks>
public sealed class DataModelChangeSet
{
	private readonly string code;
	private readonly string phase;

	private string? description;
	private bool runOnInstall;
	/// <summary>
	/// Stays null until set; nothing in this class computes it.
	/// </summary>
	private string? checksum;
	private string? checksumStated;
	private string? whenQuery;

	private readonly List<string> checksumsAccepted = new List<string>();
	private readonly List<DataModelStatement> statements = new List<DataModelStatement>();

	/// <summary>
	/// Creates a change set.
	/// </summary>
	/// <param name="code">
	/// The code that names the change set.
	/// </param>
	/// <param name="phase">
	/// The phase the change set is offered in.
	/// </param>
	public DataModelChangeSet(string code, string phase)
	{
		this.code = code;
		this.phase = phase;
	}

	/// <summary>
	/// The code that names the change set.
	/// </summary>
	public string Code => code;

	/// <summary>
	/// The phase in which the change set is offered.
	/// </summary>
	public string Phase => phase;

	/// <summary>
	/// Describes the change set.
	/// </summary>
	public string? Description
	{
		get { return description; }
		set { description = value; }
	}

	/// <summary>
	/// Whether the change set runs on install.
	/// </summary>
	public bool RunOnInstall
	{
		get { return runOnInstall; }
		set { runOnInstall = value; }
	}

	/// <summary>
	/// The checksum over the statements of the change set.
	/// </summary>
	public string? Checksum
	{
		get { return checksum; }
		set { checksum = value; }
	}

	/// <summary>
	/// The checksum as stated for the change set.
	/// </summary>
	public string? ChecksumStated
	{
		get { return checksumStated; }
		set { checksumStated = value; }
	}

	/// <summary>
	/// Other checksums that are also accepted for this change set; the list is shared and callers
	/// fill it in place.
	/// </summary>
	public List<string> ChecksumsAccepted => checksumsAccepted;

	/// <summary>
	/// The query part of the condition of the change set.
	/// </summary>
	public string? WhenQuery
	{
		get { return whenQuery; }
		set { whenQuery = value; }
	}

	/// <summary>
	/// The statements of the change set, in the sequence to run.
	/// </summary>
	public List<DataModelStatement> Statements => statements;
}

/// <summary>
/// A change set together with the decision taken on it.
/// </summary>
public sealed class DataModelChangeSetChoice
{
	private readonly DataModelChangeSet changeSet;
	/// <summary>
	/// Kept as a free text; this class sets no rule on what it may be.
	/// </summary>
	private readonly string decision;

	/// <summary>
	/// Starts false; only callers set it.
	/// </summary>
	private bool inserted;

	/// <param name="changeSet">
	/// The change set.
	/// </param>
	/// <param name="decision">
	/// The decision taken on the change set.
	/// </param>
	public DataModelChangeSetChoice(DataModelChangeSet changeSet, string decision)
	{
		this.changeSet = changeSet;
		this.decision = decision;
	}

	public DataModelChangeSet ChangeSet => changeSet;

	/// <summary>
	/// The decision taken on the change set.
	/// </summary>
	public string Decision => decision;

	/// <summary>
	/// Whether the change set was inserted.
	/// </summary>
	public bool Inserted
	{
		get { return inserted; }
		set { inserted = value; }
	}
}

/// <summary>
/// What this installation did with a change set the last time it ran.
/// </summary>
public sealed class DataModelChangeSetRecord
{
	private readonly string outcome;
	/// <summary>
	/// The checksum the outcome was decided under, so a record can be matched against a change
	/// set's current checksum.
	/// </summary>
	private readonly string checksum;

	/// <summary>
	/// Creates the record of what a change set did.
	/// </summary>
	/// <param name="outcome">
	/// The outcome, such as "succeeded", "not_needed" or "skipped_on_install".
	/// </param>
	/// <param name="checksum">
	/// The checksum this outcome was decided under.
	/// </param>
	public DataModelChangeSetRecord(string outcome, string checksum)
	{
		this.outcome = outcome;
		this.checksum = checksum;
	}

	/// <summary>
	/// The outcome; see the constructor.
	/// </summary>
	public string Outcome => outcome;

	public string Checksum => checksum;

	/// <summary>
	/// Whether the outcome counts as done: succeeded, not needed or skipped on install.
	/// </summary>
	public bool IsDone => Outcome == "succeeded" || Outcome == "not_needed" || Outcome == "skipped_on_install";
}
