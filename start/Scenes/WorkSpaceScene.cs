namespace Start
{
    /// <summary>
    /// Scene WorkSpace.
    /// </summary>
    public static class WorkSpaceScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            kit.Finish();
        }
    }
}
