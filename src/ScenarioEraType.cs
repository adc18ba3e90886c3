/*
 * Scenario eras with explicit values, starting from None at zero.
 */
using System;

[Serializable]
public enum ScenarioEraType
{
	None = 0,
	Colonialism = 1,
	EmpireExtension = 2,
	Imperialism = 3
}
