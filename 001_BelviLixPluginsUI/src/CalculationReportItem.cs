/*
 * One row of the recalculation report; every value is display text filled in by ShuntApplication.
 */
namespace BelviLix.Plugins.UI
{
	public class CalculationReportItem
  {
    public string ProductCode { get; set; }
    public string UserCode { get; set; }
    public string CalcStatus { get; set; }
    public string OperType { get; set; }
    public string UpdateStatus { get; set; }
  }
}
