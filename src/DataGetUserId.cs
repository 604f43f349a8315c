/*
 * Holds a user id, a password string that starts empty, and a response code.
 */
using UnityEngine;

public class DataGetUserId
{
	public uint user_id;
	public string password = string.Empty;
	public int response_code;
}
