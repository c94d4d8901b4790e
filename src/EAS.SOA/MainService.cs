/*
 * Runs the SOA server as a Windows service named "EAS.SOA.Server". Construction creates the
 * bootstrap object. Starting hooks a WinForms thread-exception logger, initializes serialization
 * and starts the bootstrap. Stopping stops the bootstrap and removes the hook, and the public
 * Start method runs the same start sequence outside the service controller.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using EAS.Loggers;
using EAS.Serialization;
using EAS.SOA;
using System.Windows.Forms;
using System.Threading;

namespace EAS.SOA
{
  public partial class MainService : ServiceBase
  {
    private MainBootStrap bootstrap;
    private IContainer components;

    public MainService()
    {
      PrepareService(this);
      InitializeComponent();
      bootstrap = new MainBootStrap();
    }

    protected override void OnStart(string[] args)
    {
      try
      {
        // Any failure to subscribe is swallowed, so startup goes on without the handler.
        System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
      }
      catch
      { }
      Thread.Sleep(50);
      // Serialization is initialized before the bootstrap starts.
      SerializeHelper.Initialize();
      Logger.Info("Starting SOA server...");
      bootstrap.Start();
      Logger.Info(SOAServerResources.Boot_Info+ " x86");
    }

    protected override void OnStop()
    { 
      try
      {
          // The handler is removed only after Stop returns normally; if Stop throws, the catch
          // logs both messages and the handler stays attached.
          bootstrap.Stop();
          System.Windows.Forms.Application.ThreadException-=new ThreadExceptionEventHandler(Application_ThreadException);
      }
      catch (Exception ex)
      {
        Logger.Error(SOAServerResources.Unshell_Error);
        Logger.Error(ex);
      }
    }

    public void Start()
    {
        // Passes an empty argument array, since OnStart does not read its arguments.
        OnStart(new string[0]);
    }

    void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      // Errors raised while logging are swallowed, so the handler itself never throws.
      try
      {
        Logger.Error("Message box dialog");
        Exception ex = e.Exception;
        if (ex != null)
          Logger.Error(ex);
      }
      catch
      {
      }
    }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

    private void InitializeComponent()
    {
      this.ServiceName = "EAS.SOA.Server";
    }
  }
}
