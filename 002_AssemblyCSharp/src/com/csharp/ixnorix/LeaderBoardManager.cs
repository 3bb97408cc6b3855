using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using com.csharp.ixnorix;
using com.shephertz.app42.paas.sdk.csharp;

namespace com.csharp.ixnorix
{
	/// <summary>
	/// Holds the shared top-ten list that both storage callbacks fill, and picks which callback
	/// type to build from the static leaderboard type.
	/// </summary>
	public class LeaderBoardManager
	{
		/*
		 * Main class will be designer to handler or manager leader board just like 
		 * before response interface and after response interface.
		 */ 
		public enum TypeOfLeaderBoard{
			fbLeaderBoard,
			CustomleadearBoard
		}
		public static TypeOfLeaderBoard myCurrentLeaderboardType;
		public LeaderBoardManager(TypeOfLeaderBoard typeofleaderboard)
		{
			myCurrentLeaderboardType = typeofleaderboard;
		}
		
		public static List<PlayerDatabase> playerdatalist = new List<PlayerDatabase>();
		private static List<PlayerDatabase> templayerlist;
		public static void  GetSortedLeaderBoard(){
			foreach(PlayerDatabase val  in playerdatalist)
			{
			}
			try {
				
				if(playerdatalist == null || playerdatalist.Count == 0){
					return;
				}
				
				// A null or non-numeric runs value sorts as 0 runs.
				var NewList = playerdatalist.OrderByDescending(pair=>{ int runs = 0; return int.TryParse(pair.runs, out runs) ? runs : 0; });
				// Each entry is copied so that objects already handed to the canvas, whose
				// pictures are being filled in, are not changed by the reordering.
				templayerlist = new List<PlayerDatabase>();
				foreach(PlayerDatabase val  in NewList)
				{
					/*
					 * well we are deep copling the old list into new sortedlist.bacause passing back old list will simply 
					 * share memroy with sort list what we don't want.
					 * becouse old list have updated value as per pic so we donot want to change the value we have already
					 * passed it to canvas using UI event handler.
					 */
					PlayerDatabase playerdata = new PlayerDatabase();
					playerdata.id = val.id;
					playerdata.Usename = val.Usename;
					if(val.userPic != null)
					{
						playerdata.userPic = val.userPic;
					}
					
					playerdata.coins = val.coins;
					playerdata.runs = val.runs ;
					playerdata.typeOfLogin = val.typeOfLogin;
					templayerlist.Add(playerdata)  ;
				}
				
				// The shared list is replaced only after every entry is copied.
				playerdatalist = templayerlist;
				
				foreach(PlayerDatabase val  in playerdatalist)
				{
					// Only entries whose typeOfLogin is exactly "facebookUser" get a
					// profile-picture download; any other value is skipped.
					if(val.typeOfLogin == "facebookUser")
					{
						PhotoPicker._photopicker.InvokePicDownload(PhotoPicker._photopicker.getFBProfilePicURL(val.id),val);
					}
				}
				
			}
			catch(System.Exception error)
			{}
		}
		
		public static ILeaderBoard myCurrentLeaderBoard(ServiceAPI sp,string dbname,string collectionname)
		{
			// Clears the shared list before the new request, so screens see an empty board until
			// the callback fills it.
			playerdatalist = new List<PlayerDatabase>();
			ILeaderBoard myleaderboard;
			// The static type set by the most recent constructor decides the class; any unmatched
			// value falls back to the custom board.
			switch(myCurrentLeaderboardType)
			{
			case TypeOfLeaderBoard.CustomleadearBoard:
				myleaderboard = new CustomLeaderBoard(sp,dbname,collectionname);
				
				break;
				
			case TypeOfLeaderBoard.fbLeaderBoard:
				myleaderboard = new LeaderBoardForFb(sp,dbname,collectionname);
				
				break;
				
			default:
				myleaderboard = new CustomLeaderBoard(sp,dbname,collectionname);
				
				break;
				
			}
			return myleaderboard;
				
		}
	}
}
