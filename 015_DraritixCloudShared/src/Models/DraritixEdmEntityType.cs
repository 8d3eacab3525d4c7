using Draritix.Basics;
using Microsoft.OData.Edm;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Defines an entity type as seen via the Draritix.EdmModel library.
    /// </summary>
    public class DraritixEdmEntityType : EdmEntityType
    {
        /// <summary>
        /// Delegate to add the properties.
        /// </summary>
        private readonly Action<DraritixEdmEntityType> m_PropertyAdder;

        /// <summary>
        /// Resolved declared properties.
        /// </summary>
        private List<IEdmProperty> DeclaredPropertiesAsList => (List<IEdmProperty>)base.DeclaredProperties;

        /// <summary>
        /// Whether the properties are added.
        /// </summary>
        private bool m_AreDeclaredPropertiesAdded;

        /// <summary>
        /// Lock object counter to be able to identify problems.
        /// </summary>
        private static int s_LockObjectCounter;
        /// <summary>
        /// Lock to avoid concurrency problems.
        /// </summary>
        private readonly object m_LockDeclaredProperties = new object();

        /// <summary>
        /// Delegate to add the properties.
        /// </summary>
        private Action<DraritixEdmEntityType> PropertyAdder => m_PropertyAdder;

        /// <summary>
        /// Constructor that allows for adding the properties.
        /// </summary>
        /// <param name="owner">Global state; cannot be null.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="namespaceName">Namespace name.</param>
        /// <param name="name">Name.</param>
        /// <param name="addPropertiesFunc">Function to add properties; cannot be null.</param>
        public DraritixEdmEntityType(GlobalState owner, ExecutionOptions executionOptions, string namespaceName, string name, Action<DraritixEdmEntityType> addPropertiesFunc)
            : base(namespaceName, name)
        {
            // Checked up front so that a missing adder fails at construction rather than on the
            // first read of DeclaredProperties.
            if (addPropertiesFunc == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenedm078", "Missing function to add properties with.");
            }

            m_PropertyAdder = addPropertiesFunc;
        }

        /// <summary>
        /// Constructor that does not allow for adding the properties.
        /// </summary>
        /// <param name="owner">Global state; cannot be null.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="namespaceName">Namespace name.</param>
        /// <param name="name">Name.</param>
        public DraritixEdmEntityType(GlobalState owner, ExecutionOptions executionOptions, string namespaceName, string name)
            : base(namespaceName, name)
        {
            // A no-op adder with the flag already set means this type never takes the lock and
            // reports only properties added directly.
            m_PropertyAdder = _ =>
            {
                // Ignore.
            };
            m_AreDeclaredPropertiesAdded = true;
        }

        /// <summary>
        /// Gets the declared properties.
        /// </summary>
        public override IEnumerable<IEdmProperty> DeclaredProperties
        {
            get
            {
                // Double-checked locking: this first unlocked check keeps reads without locking
                // once the properties are loaded.
                if (!m_AreDeclaredPropertiesAdded)
                {
                    // Taken before lock so that the traced time covers the wait for other threads.
                    var startTimeWaitForLock = DateTime.UtcNow;

                    lock (m_LockDeclaredProperties)
                    {
                        var               endTimeWaitForLock = DateTime.UtcNow;
                        GlobalState       owner              = GlobalState.ForProperty(nameof(DeclaredProperties));
                        ExecutionOptions  executionOptions   = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, nameof(DeclaredProperties));
                        
                        // Incremented once per lock entry across all instances; used only to thin
                        // out tracing.
                        var lockObjectCounter = Interlocked.Increment(ref s_LockObjectCounter);

                        // Traces the first 25 acquisitions and then every 1000th, e.g. counts 1 to
                        // 25, 1000, 2000, so logging stays small under load.
                        if (lockObjectCounter % 1000 == 0 || lockObjectCounter <= 25)
                        {
                            var lockTime = endTimeWaitForLock - startTimeWaitForLock;
                        
                            DraritixTrace.WriteLine(owner, executionOptions, $"Acquired lock for declared EDM properties in {lockTime.TotalMilliseconds:N0} ms on table '{Name}' ({lockObjectCounter:N0}).", "itgenedm079", LoggingLevel.Info, durationMs: lockTime.TotalMilliseconds, table: Name);
                        }
                        
                        // Checked again inside the lock because another thread may have loaded the
                        // properties while this one waited.
                        if (!m_AreDeclaredPropertiesAdded)
                        {
                            // The adder runs while holding the lock and must not read
                            // DeclaredProperties of another type in a way that waits on this
                            // thread.
                            PropertyAdder.Invoke(this);
                            // Set only after the adder returns; if the adder throws, the flag
                            // stays false and the next read tries again.
                            m_AreDeclaredPropertiesAdded = true;
                            
                            if (lockObjectCounter % 1000 == 0 || lockObjectCounter <= 25)
                            {
                                var readTime = DateTime.UtcNow - endTimeWaitForLock;

                                DraritixTrace.WriteLine(owner, executionOptions, $"Loaded EDM properties in {readTime.TotalMilliseconds:N0} ms on table '{Name}' ({lockObjectCounter:N0}).", "itgenedm080", LoggingLevel.Info, durationMs: readTime.TotalMilliseconds, table: Name);
                            }
                        }
                    }
                }
                    
                // Casts the base collection to a list; this relies on the base type storing
                // declared properties as a List.
                return DeclaredPropertiesAsList;
            }
        }
    }
}
