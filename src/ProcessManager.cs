/*
 * Stops a fixed list of Windows services and then kills a fixed list of tray processes when run
 * with "kill", and prints usage text for "/?". Failures for either list are ignored, so a missing
 * service or an already exited process does not end the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;

namespace ALDARIO.Combivis.Setup
{
  class ProcessManager
  {
    static void Main(string[] args)
    {
      // Any first argument other than "/?" or "kill" produces no output and no action.
      if (args == null || args.Length == 0)
      {
        Console.WriteLine("Invalid parameters");
        return;
      }
      if (args[0] == "/?")
      {
        Console.WriteLine("Example-Call: ProcessManager.exe kill");
        Console.WriteLine("This call will kill the processes 'CoDeSys Gateway V3', 'CoDeSys SP Win V3', 'CoDeSys Control Win V3', 'CoDeSys ServiceControl', 'CoDeSysSPSysTray', 'CoDeSysControlSysTray',  'GatewaySysTray' and 'ENI Server'");
      }
      if (args[0] == "kill")
      {
        List<String> services = new List<String>();
        services.Add("CoDeSys Gateway V3");
        services.Add("CoDeSys SP Win V3");
        services.Add("CoDeSys Control Win V3");
        services.Add("CoDeSys ServiceControl");
        services.Add("ENI Server");

        foreach (String s in services)
        {
          ServiceController ss = new ServiceController(s);
          try
          {
            // Status is read inside the try because reading it for an uninstalled service throws;
            // Stop only requests the stop and does not wait for it.
            if (ss.Status != ServiceControllerStatus.Stopped && ss.Status != ServiceControllerStatus.StopPending)
            {
              // Stop the service if it's currently running
              ss.Stop();
            }
          }
          catch
          {
            // Some services does not exist on a system (e.g. HMI: Control and ServiceControl)
          }
          ss.Dispose();
        }

        //--------------------------
        // Process kills
        //--------------------------
        List<String> processes = new List<String>();
        processes.Add("CoDeSysSPSysTray");
        processes.Add("CoDeSysControlSysTray");
        processes.Add("GatewaySysTray");

        foreach (String p in processes)
        {
          // The name is matched without ".exe" and may return several instances, each of which is
          // killed and disposed.
          foreach (Process proc in Process.GetProcessesByName(p))
          {
            try { proc.Kill(); }
            catch { /* DO Nothing*/ }
            proc.Dispose();
          }
        }
      }
    }
  }
}
