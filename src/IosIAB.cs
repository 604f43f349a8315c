/*
 * Declares an empty singleton that adds no members beyond its base class.
 */
using UnityEngine;
 
public class IosIAB : Singleton<IosIAB>, ISingleTon
{
}
