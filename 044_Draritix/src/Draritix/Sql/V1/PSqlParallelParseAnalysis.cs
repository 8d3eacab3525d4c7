namespace Draritix.Sql.V1
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Draritix.Basics;


    /// <summary>
    /// 	Analyse (en controle) tijdens het parsen van de variabele-referenties
    /// 	in een parallel blok / parallel loop.
    /// 
    /// 	Per branch worden de reads en writes van de variabelen die al
    /// 	vóór het blok bestonden vastgelegd; variabelen die pas binnen het
    /// 	blok worden aangemaakt doen er niet toe.
    /// 
    /// 	Na afloop wordt gecontroleerd of de branches zonder conflicten
    /// 	parallel kunnen draaien en wordt per branch bepaald welke
    /// 	variabelen teruggeschreven moeten worden.
    /// </summary>
    internal sealed class PSqlParallelParseAnalysis
    {
        private bool analysisSealed;

        /// <summary>
        /// 	Reads en writes per branch per variabele.
        /// </summary>
        private readonly Dictionary<int, Dictionary<PSqlVariable, VariableUse>> usesPerBranch = new Dictionary<int, Dictionary<PSqlVariable, VariableUse>>();


        /// <summary>
        /// 	Maakt de analyse aan.
        /// </summary>
        /// <param name="startVariableIndex">
        /// 	Index van de eerste variabele die binnen het parallel blok
        /// 	is aangemaakt. Variabelen met een lagere index bestonden
        /// 	al vóór het blok.
        /// </param>
        /// <param name="isLoopBody">
        /// 	Waar wanneer de branches iteraties van een parallel loop zijn;
        /// 	daarin mag geen buitenste variabele worden geschreven.
        /// </param>
        /// <param name="sourceDescription">
        /// 	Omschrijving van het blok voor de foutmeldingen.
        /// </param>
        internal PSqlParallelParseAnalysis(int startVariableIndex, bool isLoopBody, string sourceDescription)
        {
            StartVariableIndex = startVariableIndex;
            IsLoopBody = isLoopBody;
            SourceDescription = sourceDescription;
        }


		internal int StartVariableIndex { get; }
		internal bool IsLoopBody { get; }
		internal string SourceDescription { get; }


		/// <summary>
		/// 	Geeft aan of de variabele een PSQL-only variabele of een
		/// 	record-set-variabele is.
		/// </summary>
		/// <param name="variable"></param>
		/// <returns></returns>
		internal static bool IsHandleTyped(PSqlVariable variable)
		{
			// Record-set variables and PSQL-only variables count as handles. Their values cannot
			// be merged between branches, so they get the stricter psp009 check.
			return variable.IsPSqlOnly || variable.RecordSetFields is not null;
		}


		/// <summary>
		/// 	Registreert een read van de gegeven variabele.
		/// </summary>
		/// <param name="branchOrdinal">
		/// 	Het volgnummer van de branch.
		/// </param>
		/// <param name="variable">
		/// 	De gelezen variabele.
		/// </param>
		internal void RegisterRead(int branchOrdinal, PSqlVariable variable)
		{
			if (analysisSealed)
			{
				return;
			}

			GetUse(branchOrdinal, variable).Read = true;
		}


		/// <summary>
		/// 	Registreert een write van de gegeven variabele.
		/// </summary>
		/// <param name="branchOrdinal">
		/// 	Het volgnummer van de branch.
		/// </param>
		/// <param name="variable">
		/// 	De geschreven variabele.
		/// </param>
		internal void RegisterWrite(int branchOrdinal, PSqlVariable variable)
		{
			if (analysisSealed)
			{
				return;
			}

			GetUse(branchOrdinal, variable).Written = true;
		}


		private VariableUse GetUse(int branchOrdinal, PSqlVariable variable)
        {
            Dictionary<PSqlVariable, VariableUse> perVariable;
            // The per-branch and per-variable entries are created lazily, so a branch that never
            // touches a variable has no entry at all.
            if (!usesPerBranch.TryGetValue(branchOrdinal, out perVariable))
            {
                perVariable = new Dictionary<PSqlVariable, VariableUse>();
                usesPerBranch[branchOrdinal] = perVariable;
            }

            VariableUse use;
            if (perVariable.TryGetValue(variable, out use) == false)
            {
                use = new VariableUse();
                perVariable[variable] = use;
            }

            return use;
        }


        /// <summary>
        /// 	Valideert de analyse en bepaalt welke buitenste variabelen
        /// 	per branch teruggeschreven moeten worden.
        /// 
        /// 	Controles:
        /// 	- Een buitenste <see cref="IsHandleTyped" />-variabele die in een
        /// 	  parallel-loop-lichaam of door meer dan één branch wordt gebruikt,
        /// 	  levert een <see cref="ValidationException" /> (itgenpsp009).
        /// 	- Een buitenste variabele die in een parallel-loop-lichaam wordt
        /// 	  geschreven, levert een <see cref="ValidationException" /> (itgenpsp008).
        /// 	- Een buitenste variabele die door een branch wordt geschreven en
        /// 	  door een andere branch wordt gelezen of geschreven, levert een
        /// 	  <see cref="ValidationException" /> (itgenpsp007).
        /// </summary>
        /// <param name="owner">
        /// 	Het eigenaarobject.
        /// </param>
        /// <param name="executionOptions">
        /// 	De actuele uitvoeropties.
        /// </param>
        /// <param name="branchCount">
        /// 	Het aantal branches in het parallel blok.
        /// </param>
        /// <param name="branchDisplayNames">
        /// 	De weergavenaam van iedere branch voor de foutmeldingen.
        /// </param>
        /// <returns>
        /// 	Per branch een array van terug te schrijven variabele-indexen.
        /// </returns>
        internal int[][] ValidateAndGetCopyBackSlots(GlobalState owner, ExecutionOptions executionOptions, int branchCount, string[] branchDisplayNames)
        {
            // Once validation has started, later RegisterRead and RegisterWrite calls are ignored,
            // so the reader and writer lists built below cannot change after the checks have
            // passed.
            analysisSealed = true;

            Dictionary<PSqlVariable, (List<int> Readers, List<int> Writers)> atOrBeyondPerVariable = new Dictionary<PSqlVariable, (List<int> Readers, List<int> Writers)>();

            foreach (var (branchOrdinal, perVariable) in usesPerBranch.Select(kvp => (Key: kvp.Key, Value: kvp.Value)))
            {
                foreach (var (variable, use) in perVariable.Select(kvp => (Key: kvp.Key, Value: kvp.Value)))
                {
                    // Only variables that existed before the block count. A variable with index
                    // StartVariableIndex or higher was created inside the block and is never
                    // checked or copied back.
                    if (variable.Index >= StartVariableIndex)
                    {
                        // Variabele die pas binnen het parallel blok is aangemaakt.
                        continue;
                    }

                    (List<int> Readers, List<int> Writers) entry;
                    if (atOrBeyondPerVariable.TryGetValue(variable, out entry) == false)
                    {
                        entry = (new List<int>(), new List<int>());
                        atOrBeyondPerVariable[variable] = entry;
                    }

                    if (use.Read)
                    {
                        entry.Readers.Add(branchOrdinal);
                    }

                    if (use.Written)
                    {
                        entry.Writers.Add(branchOrdinal);
                    }
                }
            }

            List<int>[] copyBackPerBranch = new List<int>[branchCount];
            for (int branchIndex = 0; branchIndex < branchCount; branchIndex++)
            {
                copyBackPerBranch[branchIndex] = new List<int>();
            }

            // The checks run in order: handle-typed (psp009), then a write in a loop body
            // (psp008), then cross-branch conflicts (psp007). The first failing variable throws,
            // so only one error is reported.
            foreach (var (variable, (readers, writers)) in atOrBeyondPerVariable.Select(kvp => (Key: kvp.Key, Value: kvp.Value)))
            {
                // Record-set-variabelen en PSQL-only-variabelen kunnen niet
                // tussen branches worden samengevoegd.
                if (IsHandleTyped(variable))
                {
                    // Union already removes duplicates, so the count is the number of branches
                    // that read or write the variable. For example, readers [0,2] and writers [2]
                    // give 2 branches, which fails outside a loop.
                    int distinctMentioningBranchCount =
                        readers.Union(writers).Distinct().Count();

                    // In a loop body every branch is an iteration of the same code, so one mention
                    // is enough to reject a handle-typed outer variable there.
                    if (IsLoopBody || distinctMentioningBranchCount > 1)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpsp009",
                            IsLoopBody
                                ? StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp009_msg_par2"),
                                    variable.QualifiedName,
                                    SourceDescription)
                                : StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp009_msg_par3"),
                                    variable.QualifiedName,
                                    SourceDescription,
                                    distinctMentioningBranchCount),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp009_hint"));
                    }
                }

                // A variable that is only read, by any number of branches, passes this check and
                // is never copied back.
                if (writers.Count > 0)
                {
                    if (IsLoopBody)
                    {
                        // In een parallel-loop-lichaam mag geen buitenste variabele worden geschreven.
                        throw new ValidationException(owner, executionOptions, "itgenpsp008",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp008_msg_par2"),
                                SourceDescription,
                                variable.QualifiedName),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp008_hint"));
                    }

                    // Een geschreven variabele mag door geen andere branch worden gelezen of geschreven.
                    List<int> mentioningBranches = readers.Union(writers).Distinct().Where(b => b != writers[0]).ToList();
                    if (writers.Distinct().Count() > 1 || mentioningBranches.Count > 0)
                    {
                        // The error names a second writer when there is one, and otherwise the
                        // first other branch that reads the variable. For example, writers [1] and
                        // readers [1,3] report branches 1 and 3.
                        int conflictingBranch = writers.Distinct().Count() > 1
                            ? writers.Distinct().First(b => b != writers[0])
                            : mentioningBranches[0];

                        throw new ValidationException(owner, executionOptions, "itgenpsp007",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp007_msg_par4"),
                                variable.QualifiedName,
                                SourceDescription,
                                branchDisplayNames[writers[0]],
                                branchDisplayNames[conflictingBranch]),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp007_hint"));
                    }

                    // Each branch is indexed by its ordinal, so ordinals must lie in
                    // 0..branchCount-1 or this access and branchDisplayNames will throw. When this
                    // line is reached, writers[0] is the single writing branch.
                    copyBackPerBranch[writers[0]].Add(variable.Index);
                }
            }

            // Every branch gets an array, and it is empty when the branch writes no outer
            // variable.
            return copyBackPerBranch.Select(l => l.ToArray()).ToArray();
        }


        /// <summary>
        /// These are flags for one branch and one variable. Repeated reads or writes are collapsed
        /// into one flag each.
        /// </summary>
        private sealed class VariableUse
        {
            internal bool Read;
            internal bool Written;
        }
    }
}
