/*
 * Hooks two lookup methods into ComWrappersSupport once, when the module loads.
 */
namespace WinRT.BillsGenericHelpers
{
    // Helper to register the type and runtime class name lookups used to marshal "BillsGenericHelpers" types.
    internal static partial class GlobalVtableLookup
    {
        /// <summary>
        /// Runs before other code in this module, so both lookups are registered before any object
        /// is marshalled.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void InitializeGlobalVtableLookup()
        {
            ComWrappersSupport.RegisterTypeComInterfaceEntriesLookup(LookupVtableEntries);
            ComWrappersSupport.RegisterTypeRuntimeClassNameLookup(LookupRuntimeClassName);
        }
    }
}
