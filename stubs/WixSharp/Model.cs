// Stand-in of WixSharp: the WiX toolset is a host program that can't be had here. The entities of an installer
// definition that the deploy library describes (directories, files, assemblies, features, properties, actions,
// launch conditions, the managed UI and the project); Compiler writes them out as the installer definition.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;

namespace WixSharp
{
    /// <summary>
    /// The identifier of an entity of the installer.
    /// </summary>
    public class Id
    {
        public Id(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;

        public static implicit operator string(Id id) => id?.Value;
    }

    /// <summary>
    /// An entity of the installer definition.
    /// </summary>
    public class WixEntity
    {
        private string id;

        public string Id
        {
            get => id ?? Name;
            set => id = value;
        }

        public string Name { get; set; }

        public Feature Feature { get; set; }

        protected void SetId(Id value)
        {
            id = value?.Value;
        }
    }

    /// <summary>
    /// A feature: a part of the product that the user can choose.
    /// </summary>
    public class Feature : WixEntity
    {
        public Feature()
        {
        }

        public Feature(string name)
        {
            Name = name;
        }

    }

    /// <summary>
    /// A folder of the installation with its files and sub-folders.
    /// </summary>
    public class Dir : WixEntity
    {
        public Dir(string targetPath, params WixEntity[] items) : this((Id)null, targetPath, items)
        {
        }

        public Dir(Id id, string targetPath, params WixEntity[] items)
        {
            SetId(id);
            Name = targetPath;
            Files = items.OfType<File>().ToArray();
            Dirs = items.OfType<Dir>().ToArray();
            Permissions = items.OfType<DirPermission>().ToArray();
        }

        public File[] Files { get; set; } = new File[0];

        public Dir[] Dirs { get; set; } = new Dir[0];

        public DirPermission[] Permissions { get; set; } = new DirPermission[0];
    }

    /// <summary>
    /// A file that the installation places.
    /// </summary>
    public class File : WixEntity
    {
        public File(string sourcePath, params WixEntity[] items) : this((Id)null, sourcePath, items)
        {
        }

        public File(Id id, string sourcePath, params WixEntity[] items)
        {
            SetId(id);
            Name = sourcePath;
            Items = items;
        }

        /// <summary>
        /// The name that the file gets in its folder, when it differs from the source's.
        /// </summary>
        public string TargetFileName { get; set; }

        public WixEntity[] Items { get; set; }
    }

    /// <summary>
    /// An assembly that the installation places, possibly in the GAC.
    /// </summary>
    public class Assembly : File
    {
        public Assembly(Id id, string sourcePath, bool registerInGAC, params WixEntity[] items) : base(id, sourcePath, items)
        {
            RegisterInGAC = registerInGAC;
        }

        public Assembly(string sourcePath, bool registerInGAC, params WixEntity[] items) : this(null, sourcePath, registerInGAC, items)
        {
        }

        public bool RegisterInGAC { get; set; }
    }

    public enum NativeImagePlatform
    {
        all
    }

    /// <summary>
    /// A native image of an assembly (NGen).
    /// </summary>
    public class NativeImage : WixEntity
    {
        public NativeImagePlatform Platform { get; set; }
    }

    [Flags]
    public enum GenericPermission
    {
        Read = 1,
        Execute = 4
    }

    /// <summary>
    /// A permission of a user on a folder.
    /// </summary>
    public class DirPermission : WixEntity
    {
        public DirPermission(string user, GenericPermission permission)
        {
            User = user;
            Permission = permission;
        }

        public string User { get; set; }

        public GenericPermission Permission { get; set; }
    }

    /// <summary>
    /// A property of the installation.
    /// </summary>
    public class Property : WixEntity
    {
        public Property(string name, string value = null)
        {
            Name = name;
            Value = value;
        }

        public Property(Id id, string name, string value) : this(name, value)
        {
            SetId(id);
        }

        public string Value { get; set; }
    }

    /// <summary>
    /// A condition of the installer, as the text that Windows Installer evaluates.
    /// </summary>
    public class Condition
    {
        public Condition(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;

        public static readonly Condition Always = new Condition("1");
        public static readonly Condition NOT_Installed = new Condition("NOT Installed");
        public static readonly Condition BeingRemoved = new Condition("REMOVE=\"ALL\"");
        public static readonly Condition NOT_BeingRemoved = new Condition("NOT (REMOVE=\"ALL\")");

        public static Condition NOT(Condition condition) => new Condition($"NOT ({condition})");
    }

    /// <summary>
    /// A launch condition: the installation stops with the message when the condition does not hold.
    /// </summary>
    public class LaunchCondition : WixEntity
    {
        public LaunchCondition(string value, string message)
        {
            Value = value;
            Message = message;
        }

        public LaunchCondition(Id id, string value, string message) : this(value, message)
        {
            SetId(id);
        }

        public string Value { get; set; }

        public string Message { get; set; }
    }

    public enum Return
    {
        check,
        ignore,
        asyncWait,
        asyncNoWait
    }

    public enum When
    {
        Before,
        After
    }

    /// <summary>
    /// A step of the installation sequence.
    /// </summary>
    public class Step
    {
        public Step(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;

        public static readonly Step InstallValidate = new Step("InstallValidate");
        public static readonly Step InstallFinalize = new Step("InstallFinalize");
        public static readonly Step RemoveFiles = new Step("RemoveFiles");
    }

    public enum Execute
    {
        immediate,
        deferred
    }

    /// <summary>
    /// An action of the installation sequence.
    /// </summary>
    public class Action : WixEntity
    {
        public Return Return { get; set; } = Return.check;

        public When When { get; set; } = When.After;

        public Step Step { get; set; } = Step.InstallFinalize;

        public Condition Condition { get; set; } = Condition.Always;

        public Execute Execute { get; set; } = Execute.immediate;

        public bool Impersonate { get; set; } = true;

        protected void Schedule(Id id, Return returnType, When when, Step step, Condition condition)
        {
            SetId(id);
            Return = returnType;
            When = when;
            Step = step;
            Condition = condition ?? Condition.Always;
        }
    }

    /// <summary>
    /// An action that sets a property.
    /// </summary>
    public class SetPropertyAction : Action
    {
        public SetPropertyAction(Id id, string propName, string value, Return returnType, When when, Step step, Condition condition)
        {
            Schedule(id, returnType, when, step, condition);
            PropName = propName;
            Value = value;
            Name = propName;
        }

        public string PropName { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// The method of a managed custom action.
    /// </summary>
    public delegate ActionResult CustomActionMethod(Session session);

    /// <summary>
    /// A managed custom action: a method of an assembly that the installation calls.
    /// </summary>
    public class ManagedAction : Action
    {
        /// <summary>
        /// The session properties that every managed action can read, unless it names its own.
        /// </summary>
        public static string DefaultUsesProperties { get; set; }

        public ManagedAction(Id id, CustomActionMethod action, string actionAssembly, Return returnType, When when, Step step, Condition condition)
        {
            Schedule(id, returnType, when, step, condition);
            Method = action;
            MethodName = action.Method.Name;
            Name = MethodName;
            ActionAssembly = actionAssembly;
        }

        public ManagedAction(CustomActionMethod action, string actionAssembly, Return returnType, When when, Step step, Condition condition)
            : this(null, action, actionAssembly, returnType, when, step, condition)
        {
        }

        public CustomActionMethod Method { get; }

        public string MethodName { get; set; }

        public string ActionAssembly { get; set; }

        public string UsesProperties { get; set; }
    }

    /// <summary>
    /// A managed custom action that runs deferred with elevated rights.
    /// </summary>
    public class ElevatedManagedAction : ManagedAction
    {
        public ElevatedManagedAction(Id id, CustomActionMethod action, string actionAssembly, Return returnType, When when, Step step, Condition condition)
            : base(id, action, actionAssembly, returnType, when, step, condition)
        {
            Execute = Execute.deferred;
            Impersonate = false;
        }

        public ElevatedManagedAction(CustomActionMethod action, string actionAssembly, Return returnType, When when, Step step, Condition condition)
            : this(null, action, actionAssembly, returnType, when, step, condition)
        {
        }
    }
}
