/*
 * Read-only program description: name, version, an optional version date and a path.
 */
using LANMEVEX.DAL;
using LANMEVEX.DAL.Models;
using System;
using System.Windows;

namespace LANMEVEX.Core.Klassen
{
    public interface IProgrammInfo
    {
        string Name { get; }
        string Version { get; }
        DateTime? VersionVom { get; }
        string Pfad { get; }
    }
}
