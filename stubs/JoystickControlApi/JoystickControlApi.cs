// Stand-in for the joystick driver library JoystickControlApi, which is not available here.
// It holds only what NextVisionControl calls, and reads joysticks the way Linux offers them:
// /dev/input/jsN gives 8-byte js_event records, /sys/class/input/jsN/device/name the name.
// The environment variable JOYSTICK_ROOT (default "/") points it at another folder laid out the same way.
using System;
using System.IO;
using System.Threading;

namespace JoystickControlApi
{
	public delegate void DeviceEventHandler(object sender, JoystickControlEventArgs e, bool a_iStatus);

	public class JoystickDeviceInfo
	{
		public int[] m_axis = new int[8];
		public int[] m_aButtons = new int[32];
		public JoystickDeviceInfo()
		{
			for(int k=0;k<m_axis.Length;k++)
			{
				m_axis[k]=128;
			}
		}
	}

	public class JoystickControlEventArgs : EventArgs
	{
		public JoystickDeviceInfo m_deviceInfo = new JoystickDeviceInfo();
	}

	public interface IJoystickControl
	{
		event DeviceEventHandler JoystickInfo;
		void ReadInputPort();
		void CloseInputPort();
		string GetName();
	}

	public abstract class JoystickControl : IJoystickControl
	{
		public uint m_oJoyId;
		public event DeviceEventHandler JoystickInfo;
		private BinaryReader m_oPort;
		private uint m_oPortJoyId;
		private JoystickControlEventArgs m_oArgs = new JoystickControlEventArgs();

		protected static string Root => Environment.GetEnvironmentVariable("JOYSTICK_ROOT") ?? "/";

		public void ReadInputPort()
		{
			try
			{
				if(m_oPort==null || m_oPortJoyId!=m_oJoyId)
				{
					CloseInputPort();
					m_oPortJoyId=m_oJoyId;
					m_oPort=new BinaryReader(File.OpenRead(Path.Combine(Root,"dev/input/js"+m_oJoyId)));
				}
				m_oPort.ReadUInt32();
				short iValue=m_oPort.ReadInt16();
				int iType=m_oPort.ReadByte() & 0x7F;
				int iNumber=m_oPort.ReadByte();
				if(iType==1 && iNumber<m_oArgs.m_deviceInfo.m_aButtons.Length)
				{
					m_oArgs.m_deviceInfo.m_aButtons[iNumber]=iValue;
				}
				else if(iType==2 && iNumber<m_oArgs.m_deviceInfo.m_axis.Length)
				{
					m_oArgs.m_deviceInfo.m_axis[iNumber]=(iValue+32768)>>8;
				}
			}
			catch(Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				JoystickInfo?.Invoke(this,m_oArgs,false);
				Thread.Sleep(100);
				return;
			}
			JoystickInfo?.Invoke(this,m_oArgs,true);
		}

		public void CloseInputPort()
		{
			if(m_oPort!=null)
			{
				m_oPort.Close();
				m_oPort=null;
			}
		}

		public string GetName()
		{
			string sNameFile=Path.Combine(Root,"sys/class/input/js"+m_oJoyId+"/device/name");
			return File.Exists(sNameFile) ? File.ReadAllText(sNameFile).Trim() : "";
		}
	}

	public class JoystickControlUSB : JoystickControl
	{
		public static int getJoysticksCount()
		{
			return Directory.GetFileSystemEntries(Path.Combine(Root,"dev/input"),"js*").Length;
		}
	}

	public class JoystickControlX : JoystickControl
	{
	}
}
