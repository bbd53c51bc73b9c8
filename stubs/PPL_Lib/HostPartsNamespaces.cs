// Stand-in for the host library's namespaces that 023's plug-in names in its using lines (PPL_Lib): nothing of them
// is called, so each holds one internal type only, for the namespace to exist in the assembly.
// Written from how the part calls it; not the host's own code.
namespace PPL_Lib.ExportImport { internal static class Part23 { } }
namespace PPL_Lib.Conductors { internal static class Part23 { } }
namespace PPL_Lib.Messages { internal static class Part23 { } }
namespace PPL_Lib.CodeTables { internal static class Part23 { } }
namespace PPL_Lib.Functions { internal static class Part23 { } }
namespace PPL_Lib.FloatingReports { internal static class Part23 { } }
namespace PPL_Lib.Engines.Clearance { internal static class Part23 { } }
