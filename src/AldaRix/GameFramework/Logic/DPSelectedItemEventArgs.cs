

/*
 * Selection handler delegates over DPSelectedItemEventArgs; one variant returns bool.
 */
namespace AldaRix.GameFramework.Logic

{
    public delegate void DPSelectedItemEventHandler(object sender, DPSelectedItemEventArgs args);

    public delegate bool DPSelectedItemBoolEventHandler(object sender, DPSelectedItemEventArgs args);
}
