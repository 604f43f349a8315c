/*
 * Plain container for life_num, rec_time and response_code, all ints defaulting to zero.
 */
using UnityEngine;

public class DataCheckLife
{
	public int life_num;
	public int rec_time;
	public int response_code;
}
