// Stand-in for the water sample asset's namespace, which PlayerFight imports and never uses.
namespace WaterSample { }
