/*
 * Declares a menu node that keeps a value getter and a format string.
 */
using System;
using System.Runtime.CompilerServices;

using TallaLor;

sealed class Node_Menu_DataVisualization : Node_Menu
{
	Func<object> getter;
	string format;
}
