/*
 * Plain container of three int fields: user star count, helper count and response code.
 */
using UnityEngine;

public class DataCheckLevelLock
{
	public int user_star_num;
	public int help_user_num;
	public int response_code;
}
