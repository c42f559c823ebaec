// Stand-in for 2D Toolkit's sprite collection type, which tk2dRuntime/ISpriteCollectionForceBuild names.
public class tk2dSpriteCollectionData { }
