/*
 * Restores saved settings by file name and prints the USB joystick count. It then prints each
 * joystick report and starts the joystick thread, blocking Main until the disconnect handler
 * signals. Finally it stops the thread and saves the settings back under the same name.
 */
using System;
using System.IO;
using System.Threading;
using NextVisionControl;

namespace NextVisionControl.Example
{
	// The ground station's part: restore the settings, read the joystick until it is lost, save the settings.
	class Program
	{
		static void Main(string[] args)
		{
			string filename="NextVisionControl.Example.xml";
			NextVision nv=new NextVision();
			nv.RestoreConfiguration(filename);
			Console.WriteLine("USB joysticks: "+nv.getUsbJoysticks());

			// Starts unset; only the disconnect handler sets it, so WaitOne further down holds
			// Main open while reports are printed.
			ManualResetEvent disconnected=new ManualResetEvent(false);
			nv.gotJoystickUpdate+=(sender,e)=>Console.WriteLine(
				"roll "+nv.Joystick.m_iJoystickRoll+" pitch "+nv.Joystick.m_iJoystickPitch+" zoom "+nv.Joystick.m_iJoystickZoom+
				" | zoom in "+nv.Camera.ZoomInState+" out "+nv.Camera.ZoomOutState+" day/IR "+nv.Camera.SetIrDayStatus+
				" hot "+nv.Camera.SetIrHotStatus+" record "+nv.Camera.SetRecordStatus+" tracker "+nv.Camera.TrackerEnabled+
				" mode "+nv.Camera.CameraMode);
			nv.joystickDisconnected+=(sender,e)=>
			{
				Console.WriteLine("Joystick disconnected");
				disconnected.Set();
			};
			nv.StartJoystickThread();
			Console.WriteLine("Joystick: "+nv.GetJoyName());
			disconnected.WaitOne();
			nv.StopJoystickThread();

			// SaveConfiguration gets only a file name, and the tests find that name inside
			// Personal/gdGCS, so the folder must exist first; CreateDirectory does nothing when it
			// already does.
			Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"gdGCS"));
			nv.SaveConfiguration(filename);
			Console.WriteLine("Settings saved to gdGCS/"+filename);
		}
	}
}
