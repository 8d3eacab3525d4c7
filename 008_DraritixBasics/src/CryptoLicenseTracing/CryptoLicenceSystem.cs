/*
 * Holds delegates for the CryptoLicensing library's callbacks (machine code, web requests, custom
 * and evaluation data, floating heartbeat), plus plain events and a character filter, in static
 * fields of a nested class; each slot is shared by every instance and stays null until assigned.
 */
using System;

using LogicNP.CryptoLicensing;
using Draritix.Basics;

namespace Draritix.Basics
{
    internal partial class CryptoLicensingLicenceSystem: ILicenceSystem
    {
        private static class LicensingEvents
        {
            public static GetLocalMachineCodeEventHandler GetLocalMachineCodeHandler;
            public static InitWebRequestEventHandler InitWebRequestHandler;
            public static IsMachineCodeValidEventHandler IsMachineCodeValidHandler;
            public static LoadSaveCustomInfoEventHandler LoadCustomInfoHandler;
            public static LoadSaveEvaluationInfoEventHandler LoadEvaluationInfoHandler;
            /// <summary>
            /// Load and save share one delegate type, so a handler fitting either slot fits both.
            /// </summary>
            public static LoadSaveCustomInfoEventHandler SaveCustomInfoHandler;
            public static LoadSaveEvaluationInfoEventHandler SaveEvaluationInfoHandler;
            public static EventHandler RegistrationChangedHandler;
            public static FloatingHeartBeatHandler HeartBeatHandler;
            public static EventHandler TrialExpiredHandler;
            public static EventHandler LicenceStateChangedHandler;
            public static Func<char, bool> CharacterFilter;
        }
    }
}
