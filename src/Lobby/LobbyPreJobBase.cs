/*
 * Runs queued lobby popup jobs one at a time from a shared static list. updateJobs starts the head
 * job once and marks it running, so later calls wait for it. delJob finishes and removes the head,
 * and the next job then starts on a following updateJobs call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Public;

namespace Lobby
{
	public class LobbyPreJobBase 
	{
		private bool running = false;

		private static List<LobbyPreJobBase> jobs = new List<LobbyPreJobBase>();

		static public void updateJobs() 
		{ 
			// disable preJob during teaching
			if (Utility.TeachMgr.isTeaching(-1))
				return;
			
			if (jobs.Count <= 0)
				return;
			
			if (jobs[0].running)
				return;
			
			jobs[0].running = true;
			jobs[0].doJob();
		}
		
		static public void addJob(LobbyPreJobBase job) 
		{ 
			jobs.Add(job);
		}

		static public void clearJobs() 
		{ 
			jobs.Clear();
		}

		static public void delJob() 
		{ 		
			if (jobs.Count <= 0)
				return;
			
			jobs[0].finishJob();	
			jobs.RemoveAt(0);
		}

		public virtual void doJob()
		{
			Debug.Log("LobbyPreJobBase.doJob");
		}

		public virtual void finishJob()
		{
			Debug.Log("LobbyPreJobBase.finishJob");
		}
	}
}
