/*
 * Implements the plugin's shunt commands on top of shuntService, which reads and writes shunt data
 * in the host, and shuntConnModule, which runs the external calculation. The commands dereference
 * both protected fields without checks, so a subclass has to set them before any command runs.
 * Subclasses also supply the host's piping systems and platform details. Recalculation is the one
 * path that keeps state: CommandRecalculate fills three lists and passes UpdateRecalculatedShunts
 * to the report dialog as a callback, which depends on those lists staying index-aligned.
 */
using BelviLix.Plugins.Models.Shunt;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BelviLix.Plugins.UI
{
  public abstract class ShuntApplication : BasePluginApplication
  {
    protected ShuntService shuntService;
    protected ShuntDIMSwConnectionModule shuntConnModule;
    /// <summary>
    /// Shunts chosen in the last recalculation, in selection order; index i pairs with
    /// recalcShuntList and calcReportList.
    /// </summary>
    private List<Shunt> belviLixShuntList;
    /// <summary>
    /// Calculation results for belviLixShuntList, used index by index against it.
    /// </summary>
    private List<Shunt> recalcShuntList;
    private List<CalculationReportItem> calcReportList;

    /// <summary>
    /// DrawingUpdater delegate.
    /// </summary>
    public delegate List<CalculationReportItem> DrawingUpdater();

    /// <summary>
    /// CommandUpdate stops and CommandRecalculate skips the shunt when this returns an empty list.
    /// </summary>
    public abstract List<BelviLixProjectSystem> GetBelviLixPipingSystems();


    public abstract string GetPlatformName();


    public abstract string GetPlatformVersion();


    public ShuntApplication(string pluginName_, string loggingConfigurationFile_)
      : base(pluginName_, loggingConfigurationFile_)
    {
    }


    /// <summary>
    /// Each step needs the one before it: the chosen system ID locates the primary circuit, that
    /// circuit locates the secondary circuit, the primary flow is derived from the secondary, and
    /// only then is the calculation started. A cancelled dialog, any null result or a failed insert
    /// ends the command without a message. Statistics are recorded only after a successful insert.
    /// </summary>
    public virtual void CommandInsert(Version pluginVersion_)
    {
      List<BelviLixProjectSystem> belvilixSystemList = GetBelviLixPipingSystems();
      SystemSelectionDialog dialog = new SystemSelectionDialog(CustomerData.ApplicationName, belvilixSystemList);
      if (dialog.ShowDialog() == true)
      {
        PrimaryCircuit primCircuit = shuntService.ReadPrimaryCircuitDataFromSystem(belvilixSystemList, dialog.PrimCircuitSystemID);
        if (primCircuit != null)
        {
          SecondaryCircuit secCircuit = shuntService.ReadSecCircuitPipeData(belvilixSystemList, primCircuit);
          if (secCircuit != null)
          {
            primCircuit.CalculateFlow(secCircuit);

            Shunt shunt = shuntConnModule.StartInsertOperation(pluginVersion_, CustomerData.ApplicationName, primCircuit, secCircuit);

            if (shunt != null && shuntService.InsertShunt(shunt))
            {
              AddStatistics(BelviLixPluginStatistics.Action.insert, shunt.ProductID, shunt.ProductCode, GetPlatformName(), GetPlatformVersion());
            }
          }
        }
      }
    }


    /// <summary>
    /// Refreshes one selected shunt's circuit data from the host, refuses to continue unless both
    /// circuits are balanced, runs the external calculation and applies the result. A variable-flow
    /// primary circuit first needs the required head loss read from the host; for any other flow
    /// function null is passed.
    /// </summary>
    public virtual void CommandUpdate(Version pluginVersion_, string prompt_)
    {
      Shunt shunt = shuntService.ShuntSelection(prompt_);

      if (shunt != null)
      {
        List<BelviLixProjectSystem> belvilixSystemList = GetBelviLixPipingSystems();

        // if there are not BelviLix systems available
        if (belvilixSystemList.Count == 0)
          return;

        double? reqHeadLoss_kpa = null;

        if (shunt.PrimCircuit.FlowFunction == PrimaryCircuit.FlowFunct.Variable)
        {
          // if failed to read required head loss
          reqHeadLoss_kpa = shuntService.ReadPrimCircuitPressureRequirement(belvilixSystemList);

          if (!reqHeadLoss_kpa.HasValue)
          {
            MessageBox.Show("Cannot resolve required information for updating.", "Shunt update operation", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
          }
        }

        // The shunt is passed by ref, so UpdateShuntData may replace the object, and the balance
        // check below sees whatever it leaves.
        shuntService.UpdateShuntData(ref shunt, reqHeadLoss_kpa, belvilixSystemList);

        if (!ShuntPrimaryCircuitBalanced(shunt) || !ShuntSecondaryCircuitBalanced(shunt))
        {
          MessageBox.Show("Primary and secondary circuit must be balanced\r\nbefore updating a shunt unit.", "Shunt update operation", MessageBoxButton.OK, MessageBoxImage.Information);
          return;
        }

        Shunt recalcShunt = shuntConnModule.StartUpdateOperation(pluginVersion_, CustomerData.ApplicationName, shunt);

        if (recalcShunt != null)
        {
          string message = string.Empty;
          string title = "Update single shunt unit";
          MessageBoxButton buttons = MessageBoxButton.OK;
          MessageBoxImage icon = MessageBoxImage.Information;

          // update operation
          int updateStatus = shuntService.UpdateSingleShunt(shunt, recalcShunt, ref message);

          // -1 marks failure. Any other status is cast directly to a
          // BelviLixPluginStatistics.Action, so the status codes and that enum's values must stay
          // in step.
          if (updateStatus == -1)
          {
            icon = MessageBoxImage.Error;
          }
          else
          {
            AddStatistics((BelviLixPluginStatistics.Action)updateStatus, recalcShunt.ProductID, recalcShunt.ProductCode, GetPlatformName(), GetPlatformVersion());
          }

          MessageBox.Show(message, title, buttons, icon);
        }
      }
    }


    /// <summary>
    /// Collects shunts until the selection returns null, refreshing each shunt's data as it is
    /// picked. It then checks balance, asks for confirmation, runs one calculation for the whole
    /// batch and shows a report dialog whose Update Drawing button applies the results.
    /// </summary>
    public virtual void CommandRecalculate(Version pluginVersion_, string prompt_)
    {
      belviLixShuntList = new List<Shunt>();
      // Starts as a non-null placeholder only so that the loop is entered; it is overwritten
      // before use.
      Shunt shunt = new Shunt();
      // Read at most once per command and shared by every variable-flow shunt in the batch. If
      // reading fails, that shunt is dropped and the read is tried again for the next
      // variable-flow shunt.
      double? reqHeadValue_kpa = null;

      // shunt selection
      while (shunt != null)
      {
        shunt = shuntService.ShuntSelection(prompt_);

        // Contains uses Shunt's equality, so a repeated pick is skipped only as far as that
        // equality recognises it.
        if (shunt != null && !belviLixShuntList.Contains(shunt))
        {
          List<BelviLixProjectSystem> belvilixSystemList = GetBelviLixPipingSystems();
          
          // if there are not BelviLix systems available
          if (belvilixSystemList.Count == 0)
            continue;

          // A shunt whose flow function is neither Variable nor Constant is never added.
          if (shunt.PrimCircuit.FlowFunction == PrimaryCircuit.FlowFunct.Variable)
          {
            // if required head loss not read yet
            if (!reqHeadValue_kpa.HasValue)
            {
              reqHeadValue_kpa = shuntService.ReadPrimCircuitPressureRequirement(belvilixSystemList);
            }

            if (reqHeadValue_kpa.HasValue)
            {
              shuntService.UpdateShuntData(ref shunt, reqHeadValue_kpa, belvilixSystemList);
              belviLixShuntList.Add(shunt);
            }
          }
          else if (shunt.PrimCircuit.FlowFunction == PrimaryCircuit.FlowFunct.Constant)
          {
            shuntService.UpdateShuntData(ref shunt, null, belvilixSystemList);
            belviLixShuntList.Add(shunt);
          }
        }
      }

      // A single unbalanced shunt aborts the whole batch before anything is sent for calculation.
      foreach (Shunt shuntItem in belviLixShuntList)
      {
        if (!ShuntPrimaryCircuitBalanced(shuntItem) || !ShuntSecondaryCircuitBalanced(shuntItem))
        {
          MessageBox.Show("Primary and secondary circuits must be balanced\r\nbefore recalculating shunt units.", "Shunt recalculate operation", MessageBoxButton.OK, MessageBoxImage.Information);
          return;
        }
      }

      // if shuntList is not empty
      if (belviLixShuntList.Count != 0)
      {
        string selectionMessage = belviLixShuntList.Count.ToString() + " shunt unit(s) selected for recalculation.";

        if (MessageBox.Show(selectionMessage, "Shunt recalculate operation", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
        {
          recalcShuntList = shuntConnModule.StartRecalculateOperation(pluginVersion_, CustomerData.ApplicationName, belviLixShuntList);

          // Results are later paired with originals by index, so a count mismatch or an empty
          // result is reported as a failure.
          if (recalcShuntList != null && recalcShuntList.Count != 0 && recalcShuntList.Count == belviLixShuntList.Count)
          {
            GenerateCalculationReport(ref recalcShuntList, belviLixShuntList);

            // The drawing changes only if the user presses Update Drawing; closing the dialog
            // without it never calls UpdateMultipleShunts.
            DrawingUpdater drawingUpdater = new DrawingUpdater(UpdateRecalculatedShunts);
            CalculationReportDialog dlgCalculationReport = new CalculationReportDialog(CustomerData.ApplicationName, CustomerData.Logo, calcReportList, drawingUpdater);
            dlgCalculationReport.ShowDialog();
          }
          else
          {
            MessageBox.Show("Recalculate operation failed.", "Shunt recalculate operation", MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
      }
    }


    /// <summary>
    /// The copy dialog reopens after each attempt until it is cancelled, so one command can place
    /// several copies. The same Shunt object is given the new system ID and user code and is
    /// inserted each time.
    /// </summary>
    public virtual void CommandCopy(string prompt_)
    {
      Shunt shunt = shuntService.ShuntSelection(prompt_);

      if (shunt != null)
      {
        while (true)
        {
          CopyShuntDialog dlgCopyShunt = new CopyShuntDialog(CustomerData.ApplicationName, GetBelviLixPipingSystems());
          dlgCopyShunt.ShowDialog();

          if (dlgCopyShunt.DialogResult == true)
          {
            shunt.SecCircuit.SystemID = dlgCopyShunt.SelectedSecCircuitSystemID;
            shunt.UserCode = dlgCopyShunt.SelectedUserCode;
            if (shuntService.InsertShunt(shunt))
            {
              AddStatistics(BelviLixPluginStatistics.Action.insert, shunt.ProductID, shunt.ProductCode, GetPlatformName(), GetPlatformVersion());
            }
          }
          else
          {
            break;
          }
        }
      }
    }


    public virtual void CommandView(string prompt_)
    {
      Shunt shunt = shuntService.ShuntSelection(prompt_);

      if (shunt != null)
      {
        ViewDataDialog viewData = new ViewDataDialog(CustomerData.ApplicationName, CustomerData.Logo, shunt.ProductInfo);
        viewData.ShowDialog();
      }
    }


    /// <summary>
    /// Applies the recalculated results to the drawing and writes each outcome into the report row
    /// with the same index. Codes -2, -1, 2 and 3 get fixed texts, with -2 clearing the status; any
    /// other code leaves the row's text unchanged. Every non-negative code is also recorded as a
    /// statistics action. For example, result 3 sets "Updated" and logs action 3.
    /// </summary>
    public List<CalculationReportItem> UpdateRecalculatedShunts() {
      List<int> resultList = shuntService.UpdateMultipleShunts(belviLixShuntList, recalcShuntList);

      for (int i = 0; i < resultList.Count; i++)
      {
        switch (resultList[i])
        {
          case -2:
            calcReportList[i].UpdateStatus = string.Empty;
            break;
          case -1:
            calcReportList[i].UpdateStatus = "Failed";
            break;
          case 2:
            calcReportList[i].UpdateStatus = "Replaced";
            break;
          case 3:
            calcReportList[i].UpdateStatus = "Updated";
            break;
        }

        if (resultList[i] >= 0)
        {
          AddStatistics((BelviLixPluginStatistics.Action)resultList[i], recalcShuntList[i].ProductID, recalcShuntList[i].ProductCode, GetPlatformName(), GetPlatformVersion());
        }
      }

      return calcReportList;
    }


    /// <summary>
    /// Builds one report row per recalculated shunt. For Success and Warning, the result is
    /// compared with the original at its position: matching product data means only the unit's data
    /// changes, otherwise the unit is replaced. Error rows tell the user to run the update command,
    /// and any other status leaves CalcStatus and OperType null.
    /// </summary>
    private void GenerateCalculationReport(ref List<Shunt> recalcShuntList_, List<Shunt> belviLixShuntList_)
    {
      calcReportList = new List<CalculationReportItem>();

      foreach (Shunt shunt in recalcShuntList_)
      {
        CalculationReportItem calcReport = new CalculationReportItem();

        calcReport.ProductCode = shunt.ProductCode;
        calcReport.UserCode = shunt.UserCode;

        if (shunt.CalcStatus == Shunt.CalcStatusValue.Success)
        {
          calcReport.CalcStatus = "Success";

          if (shunt.ProductDataComparison(belviLixShuntList_[recalcShuntList_.IndexOf(shunt)]))
          {
            calcReport.OperType = "Unit data update";
          }
          else
          {
            calcReport.OperType = "Unit replacement";
          }
        }
        else if (shunt.CalcStatus == Shunt.CalcStatusValue.Error)
        {
          calcReport.CalcStatus = "Error";
          calcReport.OperType = "Please run update command";
        }
        else if (shunt.CalcStatus == Shunt.CalcStatusValue.Warning)
        {
          calcReport.CalcStatus = "Warning";

          if (shunt.ProductDataComparison(belviLixShuntList_[recalcShuntList_.IndexOf(shunt)]))
          {
            calcReport.OperType = "Unit data update";
          }
          else
          {
            calcReport.OperType = "Unit replacement";
          }
        }

        calcReportList.Add(calcReport);
      }
    }


    /// <summary>
    /// Balanced only when both driving pressure and flow are positive; a flow of 0 l/s, for
    /// example, fails the check.
    /// </summary>
    private bool ShuntPrimaryCircuitBalanced(Shunt shunt)
    {
      if (shunt.PrimCircuit.DrivingPressure_Pa <= 0 || shunt.PrimCircuit.Flow_ls <= 0)
      {
        return false;
      }

      return true;
    }


    /// <summary>
    /// Same rule for the secondary side, using pressure drop and flow.
    /// </summary>
    private bool ShuntSecondaryCircuitBalanced(Shunt shunt)
    {
      if (shunt.SecCircuit.PressureDrop_pa <= 0 || shunt.SecCircuit.Flow_ls <= 0)
      {
        return false;
      }

      return true;
    }
  }
}
