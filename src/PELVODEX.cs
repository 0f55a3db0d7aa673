global using KJ = PELVODEX;

/// <summary>
/// Shared delegate and enum types of the framework; KJ names the same namespace.
/// </summary>
namespace PELVODEX
{
    public delegate void VoidDelegate();

    public enum Axis { X, Y, Z, Scale }

    public enum EaseType { Linear, In, Out, InOut, BackIn, BackOut }
}
