/*
 * Reads up to three game controllers each frame through Unity's legacy Input API and exposes their
 * state per pad or merged across pads. Update keeps last frame's entries in mPadDataOld, fetches
 * the joystick names, picks a button and axis layout for each pad by matching its name against the
 * mPADS substrings, then zeroes small stick values. isDown and getAnalog read the current entries.
 * isPressed and isReleased compare current with mPadDataOld to find the frame a button changes.
 * checkControllersState remembers the first name seen in each slot to estimate how many pads are
 * still connected, which PadCount reports; Start must run before Update because it allocates the
 * arrays and the name list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PadController : Singleton<PadController>
{
	/// <summary>
	/// Number of joystick names Unity reported this frame, clamped to 0..mMAXCONTROLLERS; every
	/// per-pad loop and every merged query stops at this count.
	/// </summary>
	private int mActivePadCount = 0;
	/// <summary>
	/// mActivePadCount minus the slots whose current name differs from the name first remembered
	/// for them; recomputed by checkControllersState each frame.
	/// </summary>
	private int mRealPadCount = 0;
	private ControllerPacket[] mPadData;
	/// <summary>
	/// Holds the previous frame's packets so the edge queries can compare two frames.
	/// </summary>
	private ControllerPacket[] mPadDataOld;
	private string[] mPadName;
	/// <summary>
	/// First name seen in each joystick slot; grows to the longest name list seen and never
	/// shrinks.
	/// </summary>
	private List<string> mPadNameCopy;


	public int PadCount() { return mRealPadCount; }
	
	
	/// <summary>
	/// Length of both packet arrays allocated in Start and the upper bound for mActivePadCount; the
	/// arrays are not resized if this changes later.
	/// </summary>
	static int mMAXCONTROLLERS = 3;
	static string mVersion = "0.03";
	
	/// <summary>
	/// Substring patterns tested against joystick names with string.Contains, which is
	/// case-sensitive. Update refers to entries by index, so inserting or reordering entries
	/// changes which layout each pad gets.
	/// </summary>
	string[] mPADS = {"NVIDIA Controller v01",
					  "Controller (Wireless Gamepad F710)"
					  ,"XBOX 360 For Windows" // brand new microsoft model.
					  ,"Afterglow Gamepad for Xbox 360"
					  ,"Broadcom Bluetooth HID"
					 ,"Generic X-Box pad" 
					 ,"Xbox" 
					 ,"X-Box"
					 ,"Dualshock"
					 ,"Logitech Cordless Rumblepad 2"
					 ,"Zeemote"
					 ,"Gamepad"
		             };


	/// <summary>
	/// Reports whether the name in slot id contains any mPADS entry, including the last entry,
	/// which Update does not test. Update must have run first, since mPadName is null until then,
	/// and id must be below the reported name count.
	/// </summary>
	public bool KnownPad(int id)
	{
		bool found = false;
		foreach (string name in mPADS)
		{
			// The loop does not stop at the first hit; found can only turn true.
			if (mPadName[id].Contains(name))
				found = true;
		}
		return found;
	}

	// Use this for initialization
	void Start()
	{
		// One packet per slot is allocated up front so Update and the query methods can index all
		// three slots even before any pad has been read.
		mPadNameCopy = new List<string>();

		mPadData  = new ControllerPacket[mMAXCONTROLLERS];
		mPadDataOld  = new ControllerPacket[mMAXCONTROLLERS];
		for (int i = 0; i < mMAXCONTROLLERS; i++)
		{
			mPadData[i] = new ControllerPacket();
			mPadDataOld[i] = new ControllerPacket();
		}		
	}

	// Update is called once per frame
	void Update()
	{

		//Copy last packet to old
		for (int i = 0; i < mMAXCONTROLLERS; i++)
		{
			// Done before the reads below, so mPadDataOld is filled from mPadData before this
			// frame's values are written into it.
			mPadDataOld[i] = mPadData[i];
		}
		//Global Data

		//unity joystick names; return joystick names if exsist or empty string
		mPadName = Input.GetJoystickNames();
		mActivePadCount = mPadName.Length;
		// With four pads connected the count becomes 3 and the fourth pad is ignored.
		mActivePadCount = Mathf.Clamp(mActivePadCount, 0, mMAXCONTROLLERS);

		// Must follow GetJoystickNames and the clamp, because it reads mPadName and
		// mActivePadCount.
		checkControllersState();

		for (int i = 0; i < mActivePadCount; i++)
		{
			// Every pad gets the generic layout first; each later matching test overwrites the
			// fields with a specific layout, so the last matching pattern wins. A name matching
			// nothing, or only the last mPADS entry, keeps this layout.
			readDIRECT(i); //default mapping
			// Example: a name containing the index 4 pattern skips this test but is re-read with
			// the shield layout a few lines below.
			if (mPadName[i].Contains(mPADS[0])) //NvidiaGamepad
				readSHIELDPAD(i);
			if (mPadName[i].Contains(mPADS[1])) //Logitech F710 wireless (xinput mode)
				readDIRECT(i);
			if (mPadName[i].Contains(mPADS[2])) //Xbox360 pad
				readXBOX360(i);
			if (mPadName[i].Contains(mPADS[3])) //Clone XBOX360 pad (AfterGlow)
				readXBOX360(i);
			if (mPadName[i].Contains(mPADS[4])) //hid
				readSHIELDPAD(i);
			if (mPadName[i].Contains(mPADS[5])) //Xbox pad
				readXBOX360(i);
			if (mPadName[i].Contains(mPADS[6])) //Xbox pad
				readXBOX360(i);
			if (mPadName[i].Contains(mPADS[7])) //Xbox pad
				readXBOX360(i);
			if (mPadName[i].Contains(mPADS[8])) //DualShock pad
				readDIRECT(i);
			if (mPadName[i].Contains(mPADS[9])) //Logitech Rumblepad
				readDIRECT(i);
			if (mPadName[i].Contains(mPADS[10])) //Zeemote pad
				readDIRECT(i);

			// Applied after the final layout read, so the dead zone acts on the values the queries
			// return.
			filterAnalogs(i);
		}
	}

	// Works out how many controllers we really have
	void checkControllersState()
	{
		// Starts from the reported count and subtracts one for each slot whose name no longer
		// matches the remembered one.
		mRealPadCount = mActivePadCount;

		int oldCount = mPadNameCopy.Count;

		// Appends names only for slots not seen before; existing entries keep the first name ever
		// seen there.
		while (mPadName.Length > mPadNameCopy.Count)
		{
			mPadNameCopy.Add( mPadName[mPadNameCopy.Count] );
		}


		for (int i = 0; i < mActivePadCount; i++)
		{
			// Only slots added in this call get the placeholder, so a slot whose first name was
			// empty is marked once and from then on skipped by the comparison below.
			if (i >= oldCount)
				if (mPadNameCopy[i] == string.Empty)
					mPadNameCopy[i] = "PadWithoutName";

			if (mPadNameCopy[i] != "PadWithoutName")
			{
				// Example: the first frame reports names A and B; a later frame reports an empty
				// string and B; A differs from the empty string, so mRealPadCount drops from 2 to
				// 1. A different pad appearing in a remembered slot is counted the same way.
				if (mPadNameCopy[i] != mPadName[i])
				{
					mRealPadCount--;
				}
			}
		}
	}

	void filterAnalogs(int id)
	{
		// Dead zone on both sticks: 0.04 becomes 0, while -0.06 and 0.05 pass unchanged; triggers
		// are not filtered.
		float threshold = 0.05f;

		if (Mathf.Abs(mPadData[id].leftStickX) < threshold)
			mPadData[id].leftStickX = 0;

		if ( Mathf.Abs(mPadData[id].leftStickY) < threshold )
			mPadData[id].leftStickY = 0;

		if ( Mathf.Abs(mPadData[id].rightStickX) < threshold )
			mPadData[id].rightStickX = 0;

		if ( Mathf.Abs(mPadData[id].rightStickY) < threshold )
			mPadData[id].rightStickY = 0;
	}

	void readXBOX360(int id)
	{
		// Unity numbers joysticks from 1, so slot 0 reads "joystick 1" buttons and axes named like
		// "1_X axis". Each axis name must be defined in the project's Input Manager, since
		// Input.GetAxis raises an error for an undefined name.
		string padnum = (id+1).ToString();

		//Digital Buttons
		mPadData[id].butX = (Input.GetButton("joystick "+padnum+" button 2")) ? true : false;
		mPadData[id].butY = (Input.GetButton("joystick "+padnum+" button 3")) ? true : false;
		mPadData[id].butA = (Input.GetButton("joystick "+padnum+" button 0")) ? true : false;
		mPadData[id].butB = (Input.GetButton("joystick "+padnum+" button 1")) ? true : false;
		mPadData[id].leftTop = (Input.GetButton("joystick "+padnum+" button 4")) ? true : false;
		mPadData[id].rightTop = (Input.GetButton("joystick "+padnum+" button 5")) ? true : false;
		mPadData[id].leftAsDown = (Input.GetButton("joystick "+padnum+" button 8")) ? true : false;
		mPadData[id].rightAsDown = (Input.GetButton("joystick "+padnum+" button 9")) ? true : false;

		//Analogs
		mPadData[id].leftStickX = Input.GetAxis(padnum+"_X axis");
		mPadData[id].leftStickY = Input.GetAxis(padnum+"_Y axis");
		mPadData[id].rightStickX = Input.GetAxis(padnum+"_3rd axis");
		mPadData[id].rightStickY = Input.GetAxis(padnum+"_4th axis");

		//Digital Pad
		float dpadLR = Input.GetAxis(padnum+"_5th axis");
		// The sign of the 5th axis picks left for negative and right for positive; zero sets both
		// false.
		mPadData[id].left  = (dpadLR < 0) ? true : false;
		mPadData[id].right = (dpadLR > 0) ? true : false;

		float dpadUD = Input.GetAxis(padnum+"_6th axis");
		// A negative 6th axis counts as up in this layout and in the other two.
		mPadData[id].up   = (dpadUD < 0) ? true : false;
		mPadData[id].down = (dpadUD > 0) ? true : false;

		//Back Triggers
		mPadData[id].leftTrigger = Input.GetAxis(padnum+"_9th axis");
		// This layout reads triggers from the 9th and 10th axes; the other two layouts use the
		// 13th for left and the 12th for right.
		mPadData[id].rightTrigger = Input.GetAxis(padnum+"_10th axis");

		//Pause button
		mPadData[id].pause = (Input.GetButton("joystick "+padnum+" button 7")) ? true : false;
	}




	void readSHIELDPAD(int id)
	{
		// Same fields and stick axes as readXBOX360; only the button indices and trigger axes
		// differ, for example X is button 7 and pause is button 10.
		string padnum = (id+1).ToString();

		//Digital Buttons
		mPadData[id].butX = (Input.GetButton("joystick "+padnum+" button 7")) ? true : false;
		mPadData[id].butY = (Input.GetButton("joystick "+padnum+" button 6")) ? true : false;
		mPadData[id].butA = (Input.GetButton("joystick "+padnum+" button 0")) ? true : false;
		mPadData[id].butB = (Input.GetButton("joystick "+padnum+" button 1")) ? true : false;
		mPadData[id].leftTop = (Input.GetButton("joystick "+padnum+" button 4")) ? true : false;
		mPadData[id].rightTop = (Input.GetButton("joystick "+padnum+" button 5")) ? true : false;
		mPadData[id].leftAsDown = (Input.GetButton("joystick "+padnum+" button 3")) ? true : false;
		mPadData[id].rightAsDown = (Input.GetButton("joystick "+padnum+" button 2")) ? true : false;

		//Analogs
		mPadData[id].leftStickX = Input.GetAxis(padnum+"_X axis");
		mPadData[id].leftStickY = Input.GetAxis(padnum+"_Y axis");
		mPadData[id].rightStickX = Input.GetAxis(padnum+"_3rd axis");
		mPadData[id].rightStickY = Input.GetAxis(padnum+"_4th axis");

		//Digital Pad
		float dpadLR = Input.GetAxis(padnum+"_5th axis");
		mPadData[id].left  = (dpadLR < 0) ? true : false;
		mPadData[id].right = (dpadLR > 0) ? true : false;

		float dpadUD = Input.GetAxis(padnum+"_6th axis");
		mPadData[id].up   = (dpadUD < 0) ? true : false;
		mPadData[id].down = (dpadUD > 0) ? true : false;

		//Back Triggers
		mPadData[id].leftTrigger  = Input.GetAxis(padnum+"_13th axis");
		mPadData[id].rightTrigger = Input.GetAxis(padnum+"_12th axis");

		//Pause button		
		mPadData[id].pause = (Input.GetButton("joystick "+padnum+" button 10")) ? true : false;
	}



	void readDIRECT(int id)
	{
		// Generic layout applied to every pad before any specific one; here pause is button 8 and
		// the left top button is button 2.
		string padnum = (id+1).ToString();

		//Digital Buttons
		mPadData[id].butX = (Input.GetButton("joystick "+padnum+" button 4")) ? true : false;
		mPadData[id].butY = (Input.GetButton("joystick "+padnum+" button 1")) ? true : false;
		mPadData[id].butA = (Input.GetButton("joystick "+padnum+" button 0")) ? true : false;
		mPadData[id].butB = (Input.GetButton("joystick "+padnum+" button 3")) ? true : false;
		mPadData[id].leftTop = (Input.GetButton("joystick "+padnum+" button 2")) ? true : false;
		mPadData[id].rightTop = (Input.GetButton("joystick "+padnum+" button 5")) ? true : false;
		mPadData[id].leftAsDown = (Input.GetButton("joystick "+padnum+" button 6")) ? true : false;
		mPadData[id].rightAsDown = (Input.GetButton("joystick "+padnum+" button 7")) ? true : false;

		//Analogs
		mPadData[id].leftStickX = Input.GetAxis(padnum+"_X axis");
		mPadData[id].leftStickY = Input.GetAxis(padnum+"_Y axis");
		mPadData[id].rightStickX = Input.GetAxis(padnum+"_3rd axis");
		mPadData[id].rightStickY = Input.GetAxis(padnum+"_4th axis");

		//Digital Pad
		float dpadLR = Input.GetAxis(padnum+"_5th axis");
		mPadData[id].left  = (dpadLR < 0) ? true : false;
		mPadData[id].right = (dpadLR > 0) ? true : false;

		float dpadUD = Input.GetAxis(padnum+"_6th axis");
		mPadData[id].up   = (dpadUD < 0) ? true : false;
		mPadData[id].down = (dpadUD > 0) ? true : false;

		//Back Triggers
		mPadData[id].leftTrigger  = Input.GetAxis(padnum+"_13th axis");
		mPadData[id].rightTrigger = Input.GetAxis(padnum+"_12th axis");

		//Pause button		
		mPadData[id].pause = (Input.GetButton("joystick "+padnum+" button 8")) ? true : false;
	}


	/// <summary>
	/// Builds a two-line text of slot id's mapped state, 1 or 0 per button followed by the analog
	/// values, through the same query methods callers use.
	/// </summary>
	string DebugPadData(int id)
	{
		string output = " ";
		output += "X:" + ((isDown(id, ControllerButtons.BUTX))?"1":"0");
		output += " Y:" + ((isDown(id, ControllerButtons.BUTY))?"1":"0");
		output += " A:" + ((isDown(id, ControllerButtons.BUTA))?"1":"0");
		output += " B:" + ((isDown(id, ControllerButtons.BUTB))?"1":"0");
		output += " L: " + ((isDown(id, ControllerButtons.LEFT))?"1":"0");
		output += " R:" + ((isDown(id, ControllerButtons.RIGHT))?"1":"0");
		output += " U:" + ((isDown(id, ControllerButtons.UP))?"1":"0");
		output += " D:" + ((isDown(id, ControllerButtons.DOWN))?"1":"0");
		output += " LT:" + ((isDown(id, ControllerButtons.LEFTTOP))?"1":"0");
		output += " RT:" + ((isDown(id, ControllerButtons.RIGHTTOP))?"1":"0");
		output += " LAS:" + ((isDown(id, ControllerButtons.LAS_BUTTON))?"1":"0");
		output += " RAS:" + ((isDown(id, ControllerButtons.RAS_BUTTON))?"1":"0");
		output += " Pause:" + ((isDown(id, ControllerButtons.PAUSE))?"1":"0");
		output += "\n";
		output += "LX:" + getAnalog(id, ControllerAnalogs.LEFTX).ToString();
		output += " LY:" + getAnalog(id, ControllerAnalogs.LEFTY).ToString();
		output += " RX:" + getAnalog(id, ControllerAnalogs.RIGHTX).ToString();
		output += " RY:" + getAnalog(id, ControllerAnalogs.RIGHTY).ToString();
		output += " LTRIG:" + getAnalog(id, ControllerAnalogs.LEFTTRIGGER).ToString();
		output += " RTRIG:" + getAnalog(id, ControllerAnalogs.RIGHTTRIGGER).ToString();
		output += "\n\n";
		return output;
	}

	/// <summary>
	/// Dumps raw state without any layout, buttons 0 to 19 and axes 1 to 13 of the slot, which
	/// shows the indices a pad not listed in mPADS uses. Every listed axis name must exist in the
	/// Input Manager or GetAxis raises an error.
	/// </summary>
	string DebugPadUnknown(int idPad)
	{
		string id = (idPad+1).ToString();
		string output = " ";

		output += " but0:" + ((Input.GetButton("joystick "+id+" button 0"))?"1":"0");
		output += " but1:" + ((Input.GetButton("joystick "+id+" button 1"))?"1":"0");
		output += " but2:" + ((Input.GetButton("joystick "+id+" button 2"))?"1":"0");
		output += " but3:" + ((Input.GetButton("joystick "+id+" button 3"))?"1":"0");
		output += " but4:" + ((Input.GetButton("joystick "+id+" button 4"))?"1":"0");
		output += " but5:" + ((Input.GetButton("joystick "+id+" button 5"))?"1":"0");
		output += " but6:" + ((Input.GetButton("joystick "+id+" button 6"))?"1":"0");
		output += " but7:" + ((Input.GetButton("joystick "+id+" button 7"))?"1":"0");
		output += " but8:" + ((Input.GetButton("joystick "+id+" button 8"))?"1":"0");
		output += " but9:" + ((Input.GetButton("joystick "+id+" button 9"))?"1":"0");
		output += " but10:" + ((Input.GetButton("joystick "+id+" button 10"))?"1":"0");
		output += " but11:" + ((Input.GetButton("joystick "+id+" button 11"))?"1":"0");
		output += " but12:" + ((Input.GetButton("joystick "+id+" button 12"))?"1":"0");
		output += " but13:" + ((Input.GetButton("joystick "+id+" button 13"))?"1":"0");
		output += " but14:" + ((Input.GetButton("joystick "+id+" button 14"))?"1":"0");
		output += " but15:" + ((Input.GetButton("joystick "+id+" button 15"))?"1":"0");
		output += " but16:" + ((Input.GetButton("joystick "+id+" button 16"))?"1":"0");
		output += " but17:" + ((Input.GetButton("joystick "+id+" button 17"))?"1":"0");
		output += " but18:" + ((Input.GetButton("joystick "+id+" button 18"))?"1":"0");
		output += " but19:" + ((Input.GetButton("joystick "+id+" button 19"))?"1":"0");
		output += "\n";
		output += " X axis:" + Input.GetAxis(id+"_X axis").ToString()+
				  " Y axis:" + Input.GetAxis(id+"_Y axis").ToString()+
				  " 3rd axis:" + Input.GetAxis(id+"_3rd axis").ToString()+
				  " 4th axis:" + Input.GetAxis(id+"_4th axis").ToString()+
		    	   " 5th axis:" + Input.GetAxis(id+"_5th axis").ToString()+
				  " 6th axis:" + Input.GetAxis(id+"_6th axis").ToString()+
				  " 7th axis:" + Input.GetAxis(id+"_7th axis").ToString()+
				  " 8th axis:" + Input.GetAxis(id+"_8th axis").ToString()+
				  " 9th axis:" + Input.GetAxis(id+"_9th axis").ToString()+
				 "10th axis:" + Input.GetAxis(id+"_10th axis").ToString()+
			     "11th axis:" + Input.GetAxis(id+"_11th axis").ToString()+
			     "12th axis:" + Input.GetAxis(id+"_12th axis").ToString()+
			     "13th axis:" + Input.GetAxis(id+"_13th axis").ToString();
		output += "\n\n";
		return output;

	}


	void OnGUI()
	{
	}

	// ---------------------------------------------------
	// Public functions
	
	//-------- Buttons ---------
	public bool isDown(int id, ControllerButtons b)
	{
		// Returns this frame's state; a ControllerButtons value without a case returns false. id
		// must be below mMAXCONTROLLERS, and a slot at or above the active count returns whatever
		// was last read into it.
		switch (b)
		{
		case ControllerButtons.LAS_BUTTON: return mPadData[id].leftAsDown;
		case ControllerButtons.RAS_BUTTON: return mPadData[id].rightAsDown;
			
		case ControllerButtons.BUTX: return mPadData[id].butX;
		case ControllerButtons.BUTY: return mPadData[id].butY;
		case ControllerButtons.BUTA: return mPadData[id].butA;
		case ControllerButtons.BUTB: return mPadData[id].butB;

		case ControllerButtons.UP:    return mPadData[id].up;
		case ControllerButtons.DOWN:  return mPadData[id].down;
		case ControllerButtons.LEFT:  return mPadData[id].left;
		case ControllerButtons.RIGHT: return mPadData[id].right;
			
		case ControllerButtons.LEFTTOP:  return mPadData[id].leftTop;
		case ControllerButtons.RIGHTTOP: return mPadData[id].rightTop;

		case ControllerButtons.PAUSE: return mPadData[id].pause;
		}
		return false;
	}
	
	public bool isPressed(int id, ControllerButtons b)
	{
		switch (b)
		{
		case ControllerButtons.LAS_BUTTON:
			// True only on the frame the button goes from up to down; holding it returns false
			// from the next frame on.
			return (mPadData[id].leftAsDown == true && mPadDataOld[id].leftAsDown == false);
		case ControllerButtons.RAS_BUTTON:
			return (mPadData[id].rightAsDown == true && mPadDataOld[id].rightAsDown == false);

		case ControllerButtons.BUTX:
			return (mPadData[id].butX == true && mPadDataOld[id].butX == false);
		case ControllerButtons.BUTY:
			return (mPadData[id].butY == true && mPadDataOld[id].butY == false);
		case ControllerButtons.BUTA:
			return (mPadData[id].butA == true && mPadDataOld[id].butA == false);
		case ControllerButtons.BUTB:
			return (mPadData[id].butB == true && mPadDataOld[id].butB == false);

		case ControllerButtons.UP:
			return (mPadData[id].up == true && mPadDataOld[id].up == false) ? true : false;
		case ControllerButtons.DOWN:
			return (mPadData[id].down == true && mPadDataOld[id].down == false);
		case ControllerButtons.LEFT:
			return (mPadData[id].left == true && mPadDataOld[id].left == false) ? true : false;
		case ControllerButtons.RIGHT:
			return (mPadData[id].right == true && mPadDataOld[id].right == false);
			
		case ControllerButtons.LEFTTOP:
			return (mPadData[id].leftTop == true && mPadDataOld[id].leftTop == false);
		case ControllerButtons.RIGHTTOP:
			return (mPadData[id].rightTop == true && mPadDataOld[id].rightTop == false);
		case ControllerButtons.PAUSE:
			return (mPadData[id].pause == true && mPadDataOld[id].pause == false);
		}
		return false;
	}
	
	public bool isReleased(int id, ControllerButtons b)
	{
		switch (b)
		{
			case ControllerButtons.LAS_BUTTON:
				// Mirror of isPressed: true only on the frame the button goes from down to up.
				return (mPadData[id].leftAsDown == false && mPadDataOld[id].leftAsDown == true);
			case ControllerButtons.RAS_BUTTON:
				return (mPadData[id].rightAsDown == false && mPadDataOld[id].rightAsDown == true);

			case ControllerButtons.BUTX:
				return (mPadData[id].butX == false && mPadDataOld[id].butX == true);
			case ControllerButtons.BUTY:
				return (mPadData[id].butY == false && mPadDataOld[id].butY == true);
			case ControllerButtons.BUTA:
				return (mPadData[id].butA == false && mPadDataOld[id].butA == true);
			case ControllerButtons.BUTB:
				return (mPadData[id].butB == false && mPadDataOld[id].butB == true);
				
			case ControllerButtons.UP:
				return (mPadData[id].up == false && mPadDataOld[id].up == true) ? true : false;
			case ControllerButtons.DOWN:
				return (mPadData[id].down == false && mPadDataOld[id].down == true);
			case ControllerButtons.LEFT:
				return (mPadData[id].left == false && mPadDataOld[id].left == true) ? true : false;
			case ControllerButtons.RIGHT:
				return (mPadData[id].right == false && mPadDataOld[id].right == true);
				
			case ControllerButtons.LEFTTOP:
				return (mPadData[id].leftTop == false && mPadDataOld[id].leftTop == true);
			case ControllerButtons.RIGHTTOP:
				return (mPadData[id].rightTop == false && mPadDataOld[id].rightTop == true);

			case ControllerButtons.PAUSE:
				return (mPadData[id].pause == false && mPadDataOld[id].pause == true);
			}
			return false;
	}
	
	
	
	//-------- Analog ---------
	public float getAnalog(int id, ControllerAnalogs c)
	{
		// Returns stick values after the dead zone and raw trigger values; a value without a case
		// gives 0.
		switch (c)
		{
		case ControllerAnalogs.LEFTX: return mPadData[id].leftStickX;
		case ControllerAnalogs.LEFTY: return mPadData[id].leftStickY;
		case ControllerAnalogs.RIGHTX: return mPadData[id].rightStickX;
		case ControllerAnalogs.RIGHTY: return mPadData[id].rightStickY;
		
		case ControllerAnalogs.LEFTTRIGGER: return mPadData[id].leftTrigger;
		case ControllerAnalogs.RIGHTTRIGGER: return mPadData[id].rightTrigger;
		}
		return 0.0f;
	}
	
	
		//-------- Buttons ---------
	public bool isDown(ControllerButtons b)
	{
		// True if any active pad holds the button, so all connected pads act as one.
		for (int i = 0; i < mActivePadCount; i++)
		{
			if (isDown(i, b) == true)
				return true;
		}
		return false;
	}
	
	public bool isPressed(ControllerButtons b)
	{
		// Edge detection is per pad, so a press on one active pad counts even while another pad
		// already holds the same button.
		for (int i = 0; i < mActivePadCount; i++)
		{
			if (isPressed(i, b) == true)
				return true;
		}
		return false;
	}
	
	public bool isReleased(ControllerButtons b)
	{
		for (int i = 0; i < mActivePadCount; i++)
		{
			if (isReleased(i, b) == true)
				return true;
		}
		return false;
	}
	
	
	
	//-------- Analog ---------
	public float getAnalog(ControllerAnalogs c)
	{
		// Sums the value over active pads, then clamps to -1..1. Example: 0.7 and 0.6 give 1.3,
		// clamped to 1; 0.7 and -0.7 cancel to 0. With no active pads the result is 0.
		float total = 0;
		for (int i = 0; i < mActivePadCount; i++)
		{
			total += getAnalog(i,c);
		}

		if (total < -1.0f)
		{	total = -1.0f;
		}
		if (total > 1.0f)
		{	total = 1.0f;
		}

		return total;
	}

}
