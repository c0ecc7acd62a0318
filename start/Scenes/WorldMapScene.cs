namespace Start
{
    /// <summary>
    /// Scene WorldMap.
    /// </summary>
    public static class WorldMapScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            kit.Finish();
        }
    }
}
