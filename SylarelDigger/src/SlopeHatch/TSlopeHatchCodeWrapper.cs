namespace Sylarel.Digger.SlopeHatch
{
    /// <summary>
    /// Shows the hatched codes of the CL file in the property grid.
    /// </summary>
    public class TSlopeHatchCodeWrapper
    {
        public override string ToString()
        {
            return string.Join(", ", DiggerManager.CLCodeCollection);
        }
    }
}
