/*
 * Contract for types exposing a settable list of PlayerDatabase entries.
 */
using System.Collections.Generic;

public interface ILeaderBoard
{
	
IList<PlayerDatabase> playerDatabase {
		get ;
		set;
	}	
}
