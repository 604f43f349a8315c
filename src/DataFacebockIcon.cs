/*
 * Pairs a user id with a Texture and a bool load flag.
 */
using UnityEngine;

public class DataFacebockIcon
{
	public uint userId;					// ID

	public Texture faceIcon;	//Facebookから取得する画像
	public bool bIsLoaded;
}
