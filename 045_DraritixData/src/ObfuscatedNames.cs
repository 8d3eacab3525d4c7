using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

namespace Draritix.Data;

public class ObfuscatedNames
{
    private Dictionary<string,string> mapVectorUnobfuscate;
    private Dictionary<string, string> mapVectorObfuscate;

    public string Name { get; private set; }

    /// <summary>
    /// Delegates with capacity 0 and a null Name, so both dictionaries start empty and grow on
    /// demand.
    /// </summary>
    public ObfuscatedNames() : this(0, null)
    {
    }

    public ObfuscatedNames(int capacity, string name)
    {
        this.Name = name;
        // OrdinalIgnoreCase makes lookups ignore letter case and culture. For example, after
        // adding "Total" → "x1", asking for "TOTAL" finds "x1", and asking the reverse map for
        // "X1" finds "Total".
        this.mapVectorUnobfuscate = new Dictionary<string, string>(capacity, StringComparer.OrdinalIgnoreCase);
        this.mapVectorObfuscate = new Dictionary<string, string>(capacity, StringComparer.OrdinalIgnoreCase);
    }

    public void Add(GlobalState owner, ExecutionOptions executionOptions, string unobfuscated, string obfuscated)
    {
        try
        {
            // Both names are checked before either dictionary is touched, so an empty argument
            // leaves the two maps unchanged.
            if (String.IsNullOrEmpty(unobfuscated))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenone002", "Unobfuscated name missing.");
            }

            if (String.IsNullOrEmpty(obfuscated))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenone003", "obfuscated name missing.");
            }

            // The forward entry is written first, then the reverse entry with key and value
            // swapped.
            this.mapVectorUnobfuscate.AddSafe(owner, executionOptions, unobfuscated, obfuscated);
            this.mapVectorObfuscate.AddSafe(owner, executionOptions, obfuscated, unobfuscated);
        }
        catch (Exception e)
        {
            // This catch handles the validation exceptions above as well as anything AddSafe
            // raises. The bare throw at the end rethrows the same exception object and keeps its
            // original stack trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-add-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-add-unobfuscated", unobfuscated);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-add-obfuscated", obfuscated);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-add-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-add-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    public string GetFromUnobfuscated(GlobalState owner, ExecutionOptions executionOptions, string unobfuscated)
    {
        try
        {
            if (String.IsNullOrEmpty(unobfuscated))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenone001", "Unobfuscated name missing.");

            }

            return this.mapVectorUnobfuscate[unobfuscated];
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get1-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get1-unobfuscated", unobfuscated);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get1-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get1-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    public bool TryGetFromUnobfuscated(GlobalState owner, ExecutionOptions executionOptions, string unobfuscated, [NotNullWhen(true)] out string value)
    {
        try
        {
            if (String.IsNullOrEmpty(unobfuscated))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenone004", "Unobfuscated name missing.");

            }

            // An unknown name returns false with value set to null; only a null or empty argument
            // throws here.
            return this.mapVectorUnobfuscate.TryGetValue(unobfuscated, out value);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try1-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try1-unobfuscated", unobfuscated);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try1-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try1-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    public string GetFromObfuscated(GlobalState owner, ExecutionOptions executionOptions, string obfuscated)
    {
        try
        {
            if (String.IsNullOrEmpty(obfuscated))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenone005", "Obfuscated name missing.");
            }

            return this.mapVectorObfuscate[obfuscated];
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get2-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get2-obfuscated", obfuscated);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get2-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-get2-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    public bool TryGetFromObfuscated(GlobalState owner, ExecutionOptions executionOptions, string obfuscated, [NotNullWhen(true)] out string value)
    {
        try
        {
            if (String.IsNullOrEmpty(obfuscated))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenone006", "Obfuscated name missing.");
            }

            return this.mapVectorObfuscate.TryGetValue(obfuscated, out value);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try2-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try2-obfuscated", obfuscated);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try2-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-try2-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    public Dictionary<string,string> ToDictionaryUnobfuscatedAsKey(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            return this.mapVectorUnobfuscate.ToDictionarySafe(
                owner, executionOptions,
                a => a.Key,
                a => a.Value);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-to1-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-to1-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-to1-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    public Dictionary<string, string> ToDictionaryObfuscatedAsKey(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            return this.mapVectorObfuscate.ToDictionarySafe(
                owner, executionOptions,
                a => a.Key,
                a => a.Value);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-to2-name", Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-to2-u-count", this.mapVectorUnobfuscate.Count);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-obfuscated-names-to2-o-count", this.mapVectorObfuscate.Count);
            throw;
        }
    }

    /// <summary>
    /// Reports the entry count of the forward map only.
    /// </summary>
    public int Count => this.mapVectorUnobfuscate?.Count ?? 0;
}
