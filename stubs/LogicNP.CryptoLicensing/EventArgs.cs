// Stand-in for the unserved LogicNP.CryptoLicensing library: arguments and handlers of the engine events.
using System.Net;

namespace LogicNP.CryptoLicensing;

/// <summary>Raised when the engine determines the code of this machine; a handler may replace it.</summary>
public class GetLocalMachineCodeEventArgs : EventArgs
{
    public byte[]? MachineCode { get; set; }
    public bool Handled { get; set; }
}

/// <summary>Raised when the engine compares the machine code in a key with the local one.</summary>
public class IsMachineCodeValidEventArgs : EventArgs
{
    public byte[]? LocalMachineCode { get; set; }
    public byte[]? LicenseMachineCode { get; set; }
    public bool IsValid { get; set; }
    public bool Handled { get; set; }
}

/// <summary>Raised when the engine loads or saves evaluation data.</summary>
public class LoadSaveEvaluationInfoEventArgs : EventArgs
{
    public byte[]? Data { get; set; }
    public bool Handled { get; set; }
}

/// <summary>Raised when the engine loads or saves custom data.</summary>
public class LoadSaveCustomInfoEventArgs : EventArgs
{
    public byte[]? Data { get; set; }
    public bool Handled { get; set; }
}

/// <summary>Raised before the engine sends a request to the licence service.</summary>
public class InitWebRequestEventArgs : EventArgs
{
    public InitWebRequestEventArgs(WebRequest request) => Request = request;
    public WebRequest Request { get; }
}

/// <summary>Raised on each heart beat of a floating licence.</summary>
public class FloatingHeartBeatEventArgs : EventArgs
{
}

public delegate void GetLocalMachineCodeEventHandler(object sender, GetLocalMachineCodeEventArgs e);
public delegate void IsMachineCodeValidEventHandler(object sender, IsMachineCodeValidEventArgs e);
public delegate void LoadSaveEvaluationInfoEventHandler(object sender, LoadSaveEvaluationInfoEventArgs e);
public delegate void LoadSaveCustomInfoEventHandler(object sender, LoadSaveCustomInfoEventArgs e);
public delegate void InitWebRequestEventHandler(object sender, InitWebRequestEventArgs e);
public delegate void FloatingHeartBeatHandler(object sender, FloatingHeartBeatEventArgs e);
