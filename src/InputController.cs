/*
 * Reads a joystick through the JoystickControlApi and turns each device report into camera control
 * state: scaled roll, pitch and zoom axis values, plus button actions that set zoom, sensor,
 * recording, tracker and system-mode fields on a ColibriCamera. StartJoystickThread picks the USB
 * or Xbox backend from InputMode, subscribes GetJoystickInfo to its JoystickInfo event and loops
 * on ReadInputPort in a background thread. GetJoystickInfo writes the shared Joystick and Camera
 * objects and then raises gotJoystickUpdate so listeners can read them. Buttons are mapped
 * indirectly, from function slot to physical button, and the previous report is kept so actions
 * fire on the press edge. SaveConfiguration and RestoreConfiguration persist the mapping and
 * tuning as flat XML; restoring before StartJoystickThread matters because that method reads
 * InputMode and the stored ids.
 */
using System;
using System.Threading;
using System.IO;
using JoystickControlApi;
using System.Xml;

namespace NextVisionControl
{

	/// <summary>
	/// Each member has an explicit hex value running from 0x00 to 0x1A without gaps, so casting a
	/// member yields that code.
	/// </summary>
	public enum NvCommands
	{
		Set_System_Mode=0x00,
		Take_Snapshot=0x01,
		Set_Rec_State=0x02,
		Set_Sensor=0x03,
        Set_FOV=0x04,
        Set_Sharpness=0x05,
        Set_Gimbal=0x06,
        Do_BIT=0x07,
        Set_IR_Polarity=0x08,
        Set_SingleYaw_Mode=0x09,
        Set_Follow_Mode=0x0A,
        Do_NUC=0x0B,
        Set_Report_Frequency=0x0C,
        Clear_Retract_Lock=0x0D,
        Set_System_Time=0x0E,
        Set_IR_Color=0x0F,
        Set_Joystick_Mode=0x10,
        Set_Gnd_Crossing_Alt=0x11,
        Set_Roll_Derotation=0x12,
        Set_Laser=0x13,
        Reboot_System=0x14,
        Reconfigure_Video_BitRate=0x15,
        Set_Tracking_Icon=0x16,
        Set_Zoom=0x17,
        Freeze_Video=0x18,
        Reserved=0x19,
        PilotView=0x1A
	}
	public class ColibriCamera
	{
		/// <summary>
		/// Values run 0x00 to 0x07 and then jump to 0x0A for TRACKING; the joystick mode button
		/// only cycles among OBSERVATION, STOW and PILOT.
		/// </summary>
		public enum NvSystemModes
		{
			STOW=0x00,
			PILOT=0x01,
			HOLD_COORDINATE=0x02,
			OBSERVATION=0x03,
            LOCAL_POSITION=0x04,
            GLOBAL_POSITION=0x05,
            GRR=0x06,
            PTC=0x07,
            TRACKING =0x0A
		}
		/// <summary>
		/// Starting in OBSERVATION means the first mode-button press, with the tracker off, moves
		/// the camera to STOW.
		/// </summary>
		private NvSystemModes camera_Mode=NvSystemModes.OBSERVATION;
		public int MavTrackerMode = 1;
		/// <summary>
		/// Persisted as PilotAngle by SaveConfiguration and restored by RestoreConfiguration.
		/// </summary>
		public float PilotAngle = -35;
		public float camYaw=0;
		public float camPitch=0;
		public float camFOV;
		/// <summary>
		/// ZoomInState and ZoomOutState are held levels: each is set on the press edge of its
		/// button and cleared on the release edge.
		/// </summary>
		public bool ZoomInState=false;
		public bool ZoomOutState=false;
		/// <summary>
		/// These three flags flip once per press edge; releasing the button leaves them unchanged.
		/// </summary>
		public bool SetIrDayStatus=false;
		public bool SetIrHotStatus=false;
		public bool SetRecordStatus=false;
		public bool SetDerotation=false;
		public int ThermalColorType=0;
		public int SharpnessDay;
		public int SharpnessIR;
		public bool TrackerEnabled = false;

		/// <summary>
		/// The setter writes only when the value differs and raises no notification, so readers
		/// must poll CameraMode.
		/// </summary>
		public NvSystemModes CameraMode { 
			get { return camera_Mode; } 
			set
			{
				if(value!=camera_Mode)
				{
					camera_Mode=value;
				}
			}
		}
	}

	/// <summary>
	/// Holds the button and axis mapping, the tuning values and the latest scaled axis outputs.
	/// </summary>
	public class JoystickState
	{
		/// <summary>
		/// Index is a function slot (the JoystickFunctionIndex values, or the literal slots 6, 9
		/// and 10 used for record, tracker and mode), value is a physical button number from 0 to
		/// 31.
		/// </summary>
		public int[] m_iJoystickButtonsSelect = new int[32];
		/// <summary>
		/// Button states from the previous connected report; comparing against them is what turns a
		/// held button into a single press event.
		/// </summary>
		public int[] m_iJoystickButtonsStatus = new int[32];
		/// <summary>
		/// Positions in the device axis array that feed roll, pitch and zoom respectively.
		/// </summary>
		public int m_iJoystickAxisX=0;
		public int m_iJoystickAxisY = 1;
		public int m_iJoystickAxisZ = 2;
        /// <summary>
        /// Scaled outputs in the range 0 to 1023, with 512 meaning the stick is centred.
        /// </summary>
        public ushort m_iJoystickPitch {get; set;}
        public ushort m_iJoystickRoll {get; set;}
        public ushort m_iJoystickZoom { get; set; }
		/// <summary>
		/// Multiplied into the centred axis value: -1 flips direction, 1 keeps it, and 0 would pin
		/// the output at 512.
		/// </summary>
		public short m_iJoystickRollReverse=-1;
		public short m_iJoystickPitchReverse=-1;
		public short m_iJoystickZoomReverse=-1;
        public bool m_joystickZoomAxisEnabled = false;
        public bool m_joystickZoomAxisAnalogEnabled = false;
		/// <summary>
		/// Gain applied as sensitivity/128, so the default 32 scales the shaped axis value by a
		/// quarter.
		/// </summary>
		public float m_iSensitivity=32;
		/// <summary>
		/// Every function slot starts mapped to the last button, 31.
		/// </summary>
		public JoystickState()
		{
			for(int k=0;k<m_iJoystickButtonsSelect.Length;k++)
			{
				m_iJoystickButtonsSelect[k]=m_iJoystickButtonsSelect.Length-1;
			}
		}
	}
	public class NextVision
	{
        /// <summary>
        /// Named slots in m_iJoystickButtonsSelect; slot 3 has no name here.
        /// </summary>
        public enum JoystickFunctionIndex
        {
            ZOOM_IN = 0,
            ZOOM_OUT = 1,
            DAY_IR = 2,
            BW_HOT_Switch = 4
        }
		#region "VARIABLES"
		private JoystickControlApi.IJoystickControl joystickControl;
		private Thread m_oThread;
		private int JoystickID;
		private int XboxJoystickId;
		/// <summary>
		/// 1 selects the Xbox backend and any other value selects USB; it is read only when
		/// StartJoystickThread runs.
		/// </summary>
		public int InputMode;
		#endregion
		#region "PROPERTIES"
		public bool JoystickThreadRunning { get; set; } = false;
        
		/// <summary>
		/// Returns the USB joystick count, or -1 if the API call throws.
		/// </summary>
		public int getUsbJoysticks()
		{
			try
			{
				return JoystickControlApi.JoystickControlUSB.getJoysticksCount();
			}
			catch
			{
				
			}
			return -1;
		}
		/// <summary>
		/// The id is always stored; if the current backend is missing or not the USB type, the cast
		/// gives null and the exception is swallowed, so the stored id is applied at the next
		/// StartJoystickThread.
		/// </summary>
		public void setUsbJoystickId(uint joyId)
		{
			JoystickID=(int)joyId;
			try
			{
				(joystickControl as JoystickControlApi.JoystickControlUSB).m_oJoyId = joyId;
			}
			catch
			{
				
			}
		}
		/// <summary>
		/// Same as setUsbJoystickId but for the Xbox backend and XboxJoystickId.
		/// </summary>
		public void setXboxJoystickId(uint joyId)
		{
			try
			{
				XboxJoystickId = (int)joyId;
				(joystickControl as JoystickControlApi.JoystickControlX).m_oJoyId = joyId;
			}
			catch
			{

			}

		}
        public float getCameraPitch=>Camera.camYaw;
        public float getCameraRoll=>Camera.camPitch;
		public float getCameraFOV=>Camera.camFOV;
		
		/// <summary>
		/// Both are raised from GetJoystickInfo with this as sender and null arguments, on whatever
		/// thread the backend reports from.
		/// </summary>
		public event EventHandler gotJoystickUpdate=null;
		public event EventHandler joystickDisconnected = null;
		#endregion
		#region "CLASSES"
		/// <summary>
		/// Written by GetJoystickInfo and by RestoreConfiguration, and read by update listeners.
		/// </summary>
		public ColibriCamera Camera=new ColibriCamera();
		public JoystickState Joystick=new JoystickState();
		#endregion
		public string PELCO_Port {get;set;}
		public int GetJoystickID()
		{
			return JoystickID;
		}

		public int GetXboxJoystickId()
		{
			return XboxJoystickId;
		}
		public bool DoAutoTracking = true;
		public int MaxRepositionDistance = 50;
		public NextVision()
		{
			PELCO_Port="COM1";
			InputMode=0;
			JoystickThreadRunning=false;
		}

		/// <summary>
		/// The order matters: the backend is created and given the stored id, the handler is
		/// subscribed, and the running flag is set before the thread starts, since otherwise the
		/// loop would exit at once.
		/// </summary>
		public void StartJoystickThread()
		{
			if(InputMode==1)
			{
				joystickControl=new JoystickControlApi.JoystickControlX();
				setXboxJoystickId((uint)XboxJoystickId);
			}
			else
			{
				joystickControl=new JoystickControlApi.JoystickControlUSB();
				setUsbJoystickId((uint)JoystickID);
			}
			joystickControl.JoystickInfo += new DeviceEventHandler(GetJoystickInfo);
			JoystickThreadRunning=true;
			// Calls ReadInputPort back to back with no sleep, so ReadInputPort alone sets the
			// pace; the loop ends once JoystickThreadRunning turns false.
			m_oThread=new Thread(()=>
			{
				while(JoystickThreadRunning)
				{
					joystickControl.ReadInputPort();
				}
			});
			// A background thread does not keep the process alive on exit.
			m_oThread.IsBackground=true;
			m_oThread.Start();
		}

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, ControlThread = true)]
		public void StopJoystickThread()
		{
            // Closing the port and unsubscribing sit in separate try blocks, so a failure to close
            // still lets the handler be detached. A new delegate removes the old subscription
            // because delegates compare equal by target and method.
            JoystickThreadRunning = false;
            if (m_oThread!=null) m_oThread.Abort();
            //Wait for the abort to proceed
			Thread.Sleep(100);
			if (joystickControl !=null)
			{
				try
				{
					joystickControl.CloseInputPort();
				}
				catch
				{}
				try
				{
					joystickControl.JoystickInfo -= new DeviceEventHandler(GetJoystickInfo);
				}
				catch
				{}
			}
		}
		/// <summary>
		/// Centres the raw value on 128, applies direction, adds a signed square term, scales by
		/// sensitivity/128, clamps and shifts to 0..1023. With input 160, reverse 1 and sensitivity
		/// 32: centred 32, square term 32*32/8 = 128, (32+128)*0.25 = 40, result 552. Input 255
		/// gives 127 + 2016 = 2143, times 0.25 = 535, clamped to 511, result 1023; input 128 gives
		/// 512.
		/// </summary>
		public static UInt16 scaleJoystickInput(short axisState,short reverse,float sensitivity)
		{
			int iCentered=axisState;
			iCentered=(iCentered-128)*reverse;
			int secondOrderEffect=(iCentered*Math.Abs(iCentered)/8);
			iCentered=(int)((iCentered+secondOrderEffect)*sensitivity/128.0);
			if(iCentered>511) iCentered=511;
			if(iCentered<-512) iCentered=-512;
			return (UInt16)(iCentered + 512);
		}
		/// <summary>
		/// a_iStatus true means a report from a connected device; false means the device has
		/// disconnected.
		/// </summary>
		private void GetJoystickInfo(object sender, JoystickControlEventArgs e, bool a_iStatus)
		{
			if(a_iStatus)
			{
				//Scale to range [0:1024) with 512 including the idle state
				Joystick.m_iJoystickRoll = scaleJoystickInput((short)e.m_deviceInfo.m_axis[Joystick.m_iJoystickAxisX], Joystick.m_iJoystickRollReverse, Joystick.m_iSensitivity);
				Joystick.m_iJoystickPitch = scaleJoystickInput((short)e.m_deviceInfo.m_axis[Joystick.m_iJoystickAxisY], Joystick.m_iJoystickPitchReverse, Joystick.m_iSensitivity);
				// The zoom axis is scaled on every report, whatever the zoom-axis enable flags
				// hold.
				Joystick.m_iJoystickZoom = scaleJoystickInput((short)e.m_deviceInfo.m_axis[Joystick.m_iJoystickAxisZ], Joystick.m_iJoystickZoomReverse, Joystick.m_iSensitivity);

                //Zoom in switch
                if (Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_IN] < Joystick.m_iJoystickButtonsStatus.Length)
				{
					// A press (current 1, previous 0) sets the flag and a release (current 0,
					// previous 1) clears it; holding the button re-triggers neither. The check
					// above only limits the mapped button number to the status array length.
					if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_IN]]==1)
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_IN]]==0)
						{
							Camera.ZoomInState=true;
						}
					}
					else
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_IN]]==1)
						{
							Camera.ZoomInState=false;
						}
					}
				}

				//Zoom out switch
				if(Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_OUT] < Joystick.m_iJoystickButtonsStatus.Length)
				{
					if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_OUT]]==1)
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_OUT]]==0)
						{
							Camera.ZoomOutState=true;
						}
					}
					else
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.ZOOM_OUT]]==1)
						{
							Camera.ZoomOutState=false;
						}
					}
				}

				//Switch Day/IR mode
                if (Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.DAY_IR] < Joystick.m_iJoystickButtonsStatus.Length)
				{
					// Toggles on the press edge only, so one press flips the sensor flag exactly
					// once.
					if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.DAY_IR]]==1)
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.DAY_IR]]==0)
						{
							Camera.SetIrDayStatus=!Camera.SetIrDayStatus;
						}
					}
				}

				if(Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.BW_HOT_Switch] < Joystick.m_iJoystickButtonsStatus.Length)
				{
					if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.BW_HOT_Switch]]==1)
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[(int)JoystickFunctionIndex.BW_HOT_Switch]]==0)
						{
							Camera.SetIrHotStatus=!Camera.SetIrHotStatus;
						}
					}
				}

				//Switch Record Mode
				if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[6]]==1)
				{
					// Slot 6 toggles recording on each press edge.
					if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[6]]==0)
					{
						Camera.SetRecordStatus=!Camera.SetRecordStatus;
					}
				}
				// Slot 9 only ever sets TrackerEnabled; the mode button in slot 10 is what clears
				// it.
				if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[9]]==1)
				{
					if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[9]]==0)
					{
						Camera.TrackerEnabled=true;
					}
				}

				// With the tracker enabled, the mode button returns to OBSERVATION; otherwise it
				// cycles OBSERVATION to STOW to PILOT and back, and any other mode goes to
				// OBSERVATION. The tracker flag is cleared after either path. For example, mode
				// PILOT with the tracker off becomes OBSERVATION.
				if(e.m_deviceInfo.m_aButtons[Joystick.m_iJoystickButtonsSelect[10]]==1)
					{
						if(Joystick.m_iJoystickButtonsStatus[Joystick.m_iJoystickButtonsSelect[10]]==0)
						{
							if(Camera.TrackerEnabled==true)
							{
								Camera.CameraMode=ColibriCamera.NvSystemModes.OBSERVATION;
							}
							else if(Camera.CameraMode==ColibriCamera.NvSystemModes.OBSERVATION)
							{
								Camera.CameraMode=ColibriCamera.NvSystemModes.STOW;
							}
							else if(Camera.CameraMode==ColibriCamera.NvSystemModes.STOW)
							{
								Camera.CameraMode=ColibriCamera.NvSystemModes.PILOT;
							}
							else
							{
								Camera.CameraMode=ColibriCamera.NvSystemModes.OBSERVATION;
							}	
							Camera.TrackerEnabled=false;
						}	
					}
				
				// Runs after every button check so the next report compares against this one; it
				// copies 32 entries, so the device button array must hold at least that many.
				Array.Copy(e.m_deviceInfo.m_aButtons, Joystick.m_iJoystickButtonsStatus,Joystick.m_iJoystickButtonsStatus.Length);
			}
			else//Disconnected Device
			{
                // Pitch and roll are re-centred so consumers see no motion; zoom and the stored
                // button states keep their last values.
                Joystick.m_iJoystickPitch = 512;
                Joystick.m_iJoystickRoll = 512;
                if (joystickDisconnected != null)
                {
                    joystickDisconnected(this, null);
                }

            }

            // Raised for connected and disconnected reports alike.
            if (gotJoystickUpdate!=null)
            {
                gotJoystickUpdate(this, null);
            }
		}

		/// <summary>
		/// Returns an empty string until StartJoystickThread has created a backend.
		/// </summary>
		public string GetJoyName()
		{
			if(joystickControl!=null)
			{
				return joystickControl.GetName();
			}
			return "";
		}

		/// <summary>
		/// Writes to a gdGCS folder under the user's Personal folder; XmlWriter.Create throws if
		/// that folder does not exist. Numbers use current-culture formatting, which matches
		/// RestoreConfiguration's TryParse calls on the same machine, and bools are written as
		/// True/False, which bool.TryParse accepts.
		/// </summary>
		public void SaveConfiguration(string filename)
		{
			string startupPath=Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string outputFileStr=Path.Combine(startupPath+Path.DirectorySeparatorChar+"gdGCS"+Path.DirectorySeparatorChar,filename);

			XmlWriterSettings  settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(outputFileStr, settings))
			{
				writer.WriteStartElement("JoystickChannels");
                for (int i = 0; i < Joystick.m_iJoystickButtonsSelect.Length; i++)
                {
                    // One element per slot, command_0 to command_31, holding the mapped button
                    // number.
                    writer.WriteElementString("command_" + i.ToString(), Joystick.m_iJoystickButtonsSelect[i].ToString());
                }
				writer.WriteElementString("input_mode",InputMode.ToString());
				writer.WriteElementString("pelco_com",PELCO_Port);
				writer.WriteElementString("color_mode",Camera.ThermalColorType.ToString());
				writer.WriteElementString("sharpness_day_mode",Camera.SharpnessDay.ToString());
				writer.WriteElementString("sharpness_ir_mode",Camera.SharpnessIR.ToString());
				writer.WriteElementString("roll_reverse",Joystick.m_iJoystickRollReverse.ToString());
				writer.WriteElementString("pitch_reverse",Joystick.m_iJoystickPitchReverse.ToString());
				writer.WriteElementString("zoom_reverse",Joystick.m_iJoystickZoomReverse.ToString());
                writer.WriteElementString("zoom_axis_enabled", Joystick.m_joystickZoomAxisEnabled.ToString());
                writer.WriteElementString("zoom_axis_analog_enabled", Joystick.m_joystickZoomAxisAnalogEnabled.ToString());
				writer.WriteElementString("sensitivity",Joystick.m_iSensitivity.ToString());
				writer.WriteElementString("m_iJoystickAxisX",Joystick.m_iJoystickAxisX.ToString());
				writer.WriteElementString("m_iJoystickAxisY",Joystick.m_iJoystickAxisY.ToString());
				writer.WriteElementString("m_iJoystickAxisZ",Joystick.m_iJoystickAxisZ.ToString());
				writer.WriteElementString("joyId",JoystickID.ToString());
				writer.WriteElementString("xbox_joyId",XboxJoystickId.ToString());
				writer.WriteElementString("doAutoTracking",DoAutoTracking.ToString());
				writer.WriteElementString("PilotAngle",Camera.PilotAngle.ToString());
				writer.WriteElementString("MaxRepositionDistance",MaxRepositionDistance.ToString());
				writer.WriteEndElement();
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// A missing or empty file returns early and leaves all current values in place.
		/// </summary>
		public void RestoreConfiguration(string filename)
		{
			string startupPath=Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string inputFileStr=Path.Combine(startupPath+Path.DirectorySeparatorChar+"gdGCS"+Path.DirectorySeparatorChar,filename);
			if(!File.Exists(inputFileStr))
			{
				return;
			}
			if((new FileInfo(inputFileStr)).Length==0)
			{
				return;
			}

			using (XmlReader reader = XmlReader.Create(inputFileStr))
			{
				try
				{
					// Each recognised start element is followed by reader.Read(), which moves onto
					// its text node so reader.Value is the setting; an empty element yields an
					// empty value.
					while (reader.Read())
					{
						if (reader.IsStartElement())
						{
							if (reader.Name.Contains("command"))
							{
								try
								{
									int iCommandId;
									// The slot number is the text after the first underscore, so
									// command_7 gives 7; a failed parse leaves 0 and writes slot
									// 0. A slot past 31 throws, and that exception is caught and
									// logged just below.
									int.TryParse(reader.Name.Remove(0,reader.Name.IndexOf('_')+1),out iCommandId);
									reader.Read();
									int iBtnId;
									int.TryParse(reader.Value,out iBtnId);
									// The button number is clamped into 0..31.
									if(iBtnId>=Joystick.m_iJoystickButtonsStatus.Length)
									{
										iBtnId=Joystick.m_iJoystickButtonsStatus.Length-1;
									}
									if(iBtnId<0)
									{
										iBtnId=0;
									}									
									Joystick.m_iJoystickButtonsSelect[iCommandId]=iBtnId;
								}
								catch
								{
									Console.WriteLine("Config Item "+reader.Name+" parsing failed");
								}
								// Skips the named-setting chain, which command elements never
								// match.
								continue;
							}
							if (reader.Name.Contains("input_mode"))
							{ 
								reader.Read();
								// A failed TryParse writes the type's default (0, false or 0.0),
								// so a bad value resets the field instead of keeping its previous
								// value.
								int.TryParse(reader.Value,out InputMode);
							}
							else if (reader.Name.Contains("pelco_com"))
							{ 
								reader.Read();
								PELCO_Port=reader.Value;
							}
							else if (reader.Name.Contains("color_mode"))
							{ 
								reader.Read();
								int.TryParse(reader.Value,out Camera.ThermalColorType);
							}
							else if (reader.Name.Contains("sharpness_day_mode"))
							{ 
								reader.Read();
								int.TryParse(reader.Value,out Camera.SharpnessDay);
							}
							else if (reader.Name.Contains("sharpness_ir_mode"))
							{ 
								reader.Read();
								int.TryParse(reader.Value,out Camera.SharpnessIR);
							}
							else if (reader.Name.Contains("roll_reverse"))
							{ 
								reader.Read();
								short.TryParse(reader.Value,out Joystick.m_iJoystickRollReverse);
							}
							else if (reader.Name.Contains("pitch_reverse"))
							{ 
								reader.Read();
								short.TryParse(reader.Value,out Joystick.m_iJoystickPitchReverse);
							}
							else if (reader.Name.Contains("zoom_reverse"))
							{  
								reader.Read();
								short.TryParse(reader.Value,out Joystick.m_iJoystickZoomReverse);
							}
                            else if (reader.Name.Contains("zoom_axis_enabled"))
                            {
                                reader.Read();
                                bool.TryParse(reader.Value, out Joystick.m_joystickZoomAxisEnabled);
                            }
                            else if (reader.Name.Contains("zoom_axis_analog_enabled"))
                            {
                                reader.Read();
                                bool.TryParse(reader.Value, out Joystick.m_joystickZoomAxisAnalogEnabled);
                            }
                            else if (reader.Name.Contains("sensitivity"))
							{
								reader.Read();
								float.TryParse(reader.Value,out Joystick.m_iSensitivity);
							}
							else if (reader.Name.Contains("m_iJoystickAxisX"))
							{
								reader.Read();
								int.TryParse(reader.Value,out Joystick.m_iJoystickAxisX);
							}
							else if (reader.Name.Contains("m_iJoystickAxisY"))
							{
								reader.Read();
								int.TryParse(reader.Value,out Joystick.m_iJoystickAxisY);
							}
							else if (reader.Name.Contains("m_iJoystickAxisZ"))
							{
								reader.Read();
								int.TryParse(reader.Value,out Joystick.m_iJoystickAxisZ);
							}
							else if (reader.Name.Equals("joyId"))
							{
								//Read JoystickID
								reader.Read();
								int.TryParse(reader.Value,out JoystickID);
							}
							else if (reader.Name.Equals("xbox_joyId"))
							{
								//Read JoystickID
								reader.Read();
								int.TryParse(reader.Value,out XboxJoystickId);
							}
							else if (reader.Name.Contains("doAutoTracking"))
							{
								reader.Read();
								bool.TryParse(reader.Value,out DoAutoTracking);
							}
							else if (reader.Name.Contains("PilotAngle"))
							{
								reader.Read();
								float.TryParse(reader.Value,out Camera.PilotAngle);
							}
							else if (reader.Name.Contains("MaxRepositionDistance"))
							{
								reader.Read();
								int.TryParse(reader.Value,out MaxRepositionDistance);
							}
									
						}
					}

				}
				catch//corrupted config file
				{
					
				}
			}
		}
	}
}
