/*
 * Three comparison modes: less than, more than, or equal to.
 */
using UnityEngine;

public enum CompareType{
	LessThan,
	MoreThan,
	EqualTo
}; 
