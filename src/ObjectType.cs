/// <summary>
/// Object kinds grouped in numbered blocks starting at 0, 10, 30 and 50, with unused gaps between
/// the blocks; All is -1, outside every block.
/// </summary>
public enum ObjectType { 
	All = -1, 
	
	Tree = 0, 
	Car = 1, 
	House = 2, 
	Church = 3, 
	Lamp = 4, 
	Fence = 5, 
	Cow = 6, 
	
	Silo = 10, 
	WatchTower = 11, 
	Barracks = 12, 
	A12Fighter = 13, 
	Hangar = 14, 
	RadarDish = 15, 
	Sign = 16, 
	CommandCenter = 17, 
	ChainFence = 18, 
	Truck = 19, 
	Gate = 20, 
	UFO = 21, 
	
	Shark = 30, 
	Dolphin = 31, 
	Orca = 32, 
	Octopus = 33, 
	FoodStand = 34,
	SharkHead = 35, 
	Bleacher = 36, 
	EntranceFish = 37, 
	OrcaTankWall = 38, 
	DolphinTankWall = 39, 
	OrcaSign = 40, 
	
	Reactor = 50, 
	CoolingTower = 51, 
	Pipe = 52,
	Warehouse1 = 53,
	GirderSupport = 54
}; 
