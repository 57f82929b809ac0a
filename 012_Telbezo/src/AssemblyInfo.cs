using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Telbezo.WPF")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Software")]
[assembly: AssemblyProduct("Telbezo.WPF")]
[assembly: AssemblyCopyright("Copyright ©  2017")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: ComVisible(false)]

[assembly: Guid("e34a217e-65ce-4cda-b977-20affa110e97")]
