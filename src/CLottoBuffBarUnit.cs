/*
 * Picks each random picture index uniformly in [0, m_iRandomNum).
 */
using UnityEngine;
using System;
using Public;

public class CLottoBuffBarUnit : CBarUnit
{
public int m_iRandomNum;
	
	protected override int getRandomPic(){
		return UnityEngine.Random.Range(0,m_iRandomNum);
	}
}
