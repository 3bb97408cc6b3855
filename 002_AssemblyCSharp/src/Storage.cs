/*
 * Holds one process-wide autoCaching flag behind a static setter and getter; instances carry no
 * state.
 */
using UnityEngine;

namespace Pokkt {
public class Storage {
	static bool autoCaching;
	public Storage()
	{

	}
					
	public static void setAutoCaching(bool autoCaching){	
		Storage.autoCaching = autoCaching;
	}
	
	public static bool getAutoCaching(){	
		return Storage.autoCaching;
	}
}
}
