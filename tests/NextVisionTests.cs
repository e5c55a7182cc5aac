/*
 * Drives NextVision against recorded joysticks. Each test points JOYSTICK_ROOT at its own temp
 * folder, and WriteJoystick fills it with device and name files that the joystick stub reads as if
 * they were Linux devices. The tests check that settings survive a save and restore through
 * Personal/gdGCS, that button and axis events reach the joystick and camera state, and how axis
 * values are scaled. xunit builds a new instance for every test, so each gets a fresh root and
 * config name, and Dispose removes both afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NextVisionControl;
using Xunit;

namespace NextVisionControl.Tests
{
	// One class: these tests set JOYSTICK_ROOT, and xunit runs the tests of a class one at a time.
	public class NextVisionTests : IDisposable
	{
		/// <summary>
		/// Not created until WriteJoystick runs, so a test that writes no joystick has no dev/input
		/// folder at all, and the first assert of the count test relies on that.
		/// </summary>
		private string m_sRoot=Path.Combine(Path.GetTempPath(),Guid.NewGuid().ToString());
		/// <summary>
		/// Save and Restore take this bare name; the file lands at m_sConfigPath.
		/// </summary>
		private string m_sConfigFile="NextVisionControl.Tests."+Guid.NewGuid()+".xml";
		private string m_sConfigPath;

		public NextVisionTests()
		{
			// The ground station owns the gdGCS folder: the tests make it, as it would.
			string sFolder=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"gdGCS");
			Directory.CreateDirectory(sFolder);
			m_sConfigPath=Path.Combine(sFolder,m_sConfigFile);
			// The stub reads this variable on every access, so every NextVision made after this
			// point sees this test's root.
			Environment.SetEnvironmentVariable("JOYSTICK_ROOT",m_sRoot);
		}

		public void Dispose()
		{
			// File.Delete does not throw for a missing file, so tests that never save still clean
			// up.
			File.Delete(m_sConfigPath);
			if(Directory.Exists(m_sRoot))
			{
				Directory.Delete(m_sRoot,true);
			}
		}

		// Writes a recorded joystick jsN under the root: js_event records of (type, number, value).
		private void WriteJoystick(int iId,string sName,params short[] aEvents)
		{
			Directory.CreateDirectory(Path.Combine(m_sRoot,"dev/input"));
			Directory.CreateDirectory(Path.Combine(m_sRoot,"sys/class/input/js"+iId+"/device"));
			File.WriteAllText(Path.Combine(m_sRoot,"sys/class/input/js"+iId+"/device/name"),sName+"\n");
			using(BinaryWriter writer=new BinaryWriter(File.Create(Path.Combine(m_sRoot,"dev/input/js"+iId))))
			{
				// Takes aEvents in triples and writes one 8-byte record per triple: uint time,
				// short value, byte type, byte number. A length that is not a multiple of 3 would
				// index past the end. For example, (2,0,8192) sets axis 0, which the stub turns
				// into (8192+32768)>>8 = 160, while -8192 gives 96.
				for(int i=0;i<aEvents.Length;i+=3)
				{
					// The event index stands in the time field, which the stub reads and discards.
					writer.Write((uint)i);
					writer.Write(aEvents[i+2]);
					writer.Write((byte)aEvents[i]);
					writer.Write((byte)aEvents[i+1]);
				}
			}
		}

		[Fact]
		public void GetUsbJoysticksCountsJoysticksAndGivesMinusOneWithoutDevices()
		{
			NextVision nv=new NextVision();
			// With no dev/input folder the count is expected to be -1, not 0.
			Assert.Equal(-1,nv.getUsbJoysticks());
			WriteJoystick(0,"First");
			WriteJoystick(1,"Second");
			Assert.Equal(2,nv.getUsbJoysticks());
		}

		[Fact]
		public void SaveThenRestoreBringsSettingsBack()
		{
			NextVision saved=new NextVision();
			saved.Joystick.m_iJoystickButtonsSelect[0]=3;
			saved.Joystick.m_iJoystickButtonsSelect[10]=7;
			saved.Joystick.m_iJoystickRollReverse=1;
			saved.Joystick.m_iJoystickZoomReverse=1;
			saved.Joystick.m_iSensitivity=20;
			saved.Joystick.m_iJoystickAxisX=3;
			saved.Joystick.m_iJoystickAxisZ=5;
			saved.setUsbJoystickId(2);
			saved.setXboxJoystickId(4);
			saved.InputMode=1;
			saved.PELCO_Port="COM7";
			saved.Camera.PilotAngle=-20;
			saved.SaveConfiguration(m_sConfigFile);

			NextVision restored=new NextVision();
			restored.RestoreConfiguration(m_sConfigFile);
			Assert.Equal(saved.Joystick.m_iJoystickButtonsSelect,restored.Joystick.m_iJoystickButtonsSelect);
			Assert.Equal(1,restored.Joystick.m_iJoystickRollReverse);
			// Pitch reverse was never set, so -1 shows an untouched field coming back at its
			// initial value; axis Y below is the same.
			Assert.Equal(-1,restored.Joystick.m_iJoystickPitchReverse);
			Assert.Equal(1,restored.Joystick.m_iJoystickZoomReverse);
			Assert.Equal(20,restored.Joystick.m_iSensitivity);
			Assert.Equal(3,restored.Joystick.m_iJoystickAxisX);
			Assert.Equal(1,restored.Joystick.m_iJoystickAxisY);
			Assert.Equal(5,restored.Joystick.m_iJoystickAxisZ);
			Assert.Equal(2,restored.GetJoystickID());
			Assert.Equal(4,restored.GetXboxJoystickId());
			Assert.Equal(1,restored.InputMode);
			Assert.Equal("COM7",restored.PELCO_Port);
			Assert.Equal(-20,restored.Camera.PilotAngle);
		}

		[Fact]
		public void RestoreClampsButtonsAndIgnoresMissingEmptyOrCorruptFiles()
		{
			NextVision nv=new NextVision();
			// A missing file and then an empty one must both leave every default in place without
			// throwing.
			nv.RestoreConfiguration(m_sConfigFile);
			File.WriteAllText(m_sConfigPath,"");
			nv.RestoreConfiguration(m_sConfigFile);
			Assert.Equal(new JoystickState().m_iJoystickButtonsSelect,nv.Joystick.m_iJoystickButtonsSelect);
			Assert.Equal("COM1",nv.PELCO_Port);

			// Button numbers are clamped into 0..31: 40 becomes 31, -3 becomes 0, and 5 is kept.
			File.WriteAllText(m_sConfigPath,"<JoystickChannels><command_0>40</command_0><command_1>-3</command_1><command_2>5</command_2></JoystickChannels>");
			nv.RestoreConfiguration(m_sConfigFile);
			Assert.Equal(31,nv.Joystick.m_iJoystickButtonsSelect[0]);
			Assert.Equal(0,nv.Joystick.m_iJoystickButtonsSelect[1]);
			Assert.Equal(5,nv.Joystick.m_iJoystickButtonsSelect[2]);

			// The XML breaks off after command_3, yet its 6 is still expected to apply, so values
			// read before the error are kept.
			File.WriteAllText(m_sConfigPath,"<JoystickChannels><command_3>6</command_3><pelco_com>COM2</pel");
			nv.RestoreConfiguration(m_sConfigFile);
			Assert.Equal(6,nv.Joystick.m_iJoystickButtonsSelect[3]);
		}

		// Reads the recorded joystick until its end, which the joystick's loss marks; one line of state a report.
		private List<string> ReadUntilDisconnected(NextVision nv)
		{
			List<string> aSeen=new List<string>();
			// The stub reports a false status once the recorded file hits its end
			// (EndOfStreamException is an IOException), and that is what raises
			// joystickDisconnected.
			ManualResetEvent disconnected=new ManualResetEvent(false);
			nv.gotJoystickUpdate+=(sender,e)=>aSeen.Add(nv.Joystick.m_iJoystickRoll+" "+nv.Joystick.m_iJoystickPitch+" "+nv.Camera.ZoomInState+" "+nv.Camera.SetIrDayStatus+" "+nv.Camera.SetRecordStatus+" "+nv.Camera.TrackerEnabled+" "+nv.Camera.CameraMode);
			nv.joystickDisconnected+=(sender,e)=>disconnected.Set();
			nv.StartJoystickThread();
			// The timeout turns a hung joystick thread into a failed test instead of a stuck run.
			Assert.True(disconnected.WaitOne(10000));
			nv.StopJoystickThread();
			return aSeen;
		}

		[Fact]
		public void UsbJoystickReportsReachTheCameraState()
		{
			// The recording holds axis 0 = 8192 and axis 1 = -8192, then button 0 press/release,
			// button 2 press/release, a button 6 press, and button 10 pressed, released and
			// pressed. The expected lines show command 0 holds zoom-in only while pressed, while
			// commands 2 and 6 latch on. Command 10 steps the mode OBSERVATION → STOW → PILOT on
			// each press. The eleventh line comes after the loss and has roll and pitch back at
			// centre 512.
			WriteJoystick(0,"USB Stick",2,0,8192,2,1,-8192,1,0,1,1,0,0,1,2,1,1,2,0,1,6,1,1,10,1,1,10,0,1,10,1);
			NextVision nv=new NextVision();
			nv.Joystick.m_iJoystickButtonsSelect[0]=0;
			nv.Joystick.m_iJoystickButtonsSelect[2]=2;
			nv.Joystick.m_iJoystickButtonsSelect[6]=6;
			nv.Joystick.m_iJoystickButtonsSelect[10]=10;
			// The name file already exists, yet the name is expected to stay empty until the
			// thread has run.
			Assert.Equal("",nv.GetJoyName());
			List<string> aSeen=ReadUntilDisconnected(nv);
			// 160 and 96 are the stub's readings of ±8192, scaled here with the reverse -1 and
			// sensitivity 32 the expected lines assume.
			string sRoll=NextVision.scaleJoystickInput(160,-1,32).ToString();
			string sPitch=NextVision.scaleJoystickInput(96,-1,32).ToString();
			Assert.Equal(new[]
			{
				sRoll+" 512 False False False False OBSERVATION",
				sRoll+" "+sPitch+" False False False False OBSERVATION",
				sRoll+" "+sPitch+" True False False False OBSERVATION",
				sRoll+" "+sPitch+" False False False False OBSERVATION",
				sRoll+" "+sPitch+" False True False False OBSERVATION",
				sRoll+" "+sPitch+" False True False False OBSERVATION",
				sRoll+" "+sPitch+" False True True False OBSERVATION",
				sRoll+" "+sPitch+" False True True False STOW",
				sRoll+" "+sPitch+" False True True False STOW",
				sRoll+" "+sPitch+" False True True False PILOT",
				"512 512 False True True False PILOT"
			},aSeen.GetRange(0,11));
			Assert.Equal("USB Stick",nv.GetJoyName());
		}

		[Fact]
		public void XboxModeReadsItsOwnPadAndTrackerReturnsModeToObservation()
		{
			// js0 also presses button 10, so the STOW below can only come from js1, the pad chosen
			// by InputMode 1 and Xbox id 1.
			WriteJoystick(0,"USB Stick",1,10,1);
			WriteJoystick(1,"Xbox Pad",1,10,1,1,10,0,1,9,1,1,9,0,1,10,1);
			NextVision nv=new NextVision();
			nv.Joystick.m_iJoystickButtonsSelect[9]=9;
			nv.Joystick.m_iJoystickButtonsSelect[10]=10;
			nv.InputMode=1;
			nv.setXboxJoystickId(1);
			List<string> aSeen=ReadUntilDisconnected(nv);
			// Report 3 follows the release of button 9, which switched the tracker on while the
			// mode was STOW. The next press of 10 then gives OBSERVATION with the tracker off, not
			// PILOT.
			Assert.EndsWith("True STOW",aSeen[3]);
			Assert.EndsWith("False OBSERVATION",aSeen[4]);
			Assert.Equal("Xbox Pad",nv.GetJoyName());
		}

		[Fact]
		public void ScaleJoystickInputCentresReversesAndClamps()
		{
			// The raw range 0..255 maps onto 0..1023 around 512. Reverse -1 sends values above the
			// centre 128 below 512, reverse 1 sends them above it, and the ends land on 0 and
			// 1023.
			Assert.Equal(512,NextVision.scaleJoystickInput(128,-1,32));
			Assert.True(NextVision.scaleJoystickInput(160,-1,32)<512);
			Assert.True(NextVision.scaleJoystickInput(160,1,32)>512);
			Assert.Equal(0,NextVision.scaleJoystickInput(255,-1,32));
			Assert.Equal(1023,NextVision.scaleJoystickInput(0,-1,32));
		}
	}
}
