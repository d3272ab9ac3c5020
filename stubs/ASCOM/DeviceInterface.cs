// Stand-in for the ASCOM Platform: the device interfaces that the focuser and rotator drivers implement.
using System;
using System.Collections;

namespace ASCOM.DeviceInterface
{
    /// <summary>Members every driver has, whatever its device type.</summary>
    public interface IDriverCommon : IDisposable
    {
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        ArrayList SupportedActions { get; }
        void SetupDialog();
        string Action(string actionName, string actionParameters);
        void CommandBlind(string command, bool raw = false);
        bool CommandBool(string command, bool raw = false);
        string CommandString(string command, bool raw = false);
    }

    /// <summary>
    /// ASCOM declares the common members in each device interface itself; this stub's shared
    /// IDriverCommon base has no ASCOM counterpart.
    /// </summary>
    public interface IFocuserV3 : IDriverCommon
    {
        bool Absolute { get; }
        bool IsMoving { get; }
        bool Link { get; set; }
        int MaxIncrement { get; }
        int MaxStep { get; }
        int Position { get; }
        double StepSize { get; }
        bool TempComp { get; set; }
        bool TempCompAvailable { get; }
        double Temperature { get; }
        void Halt();
        void Move(int value);
    }

    public interface IRotatorV2 : IDriverCommon
    {
        bool CanReverse { get; }
        bool IsMoving { get; }
        float Position { get; }
        bool Reverse { get; set; }
        float StepSize { get; }
        float TargetPosition { get; }
        void Halt();
        void Move(float position);
        void MoveAbsolute(float position);
    }

    public interface IRotatorV3 : IRotatorV2
    {
        float MechanicalPosition { get; }
        void Sync(float position);
        void MoveMechanical(float position);
    }
}
