namespace Start
{
    /// <summary>
    /// Scene CourseList.
    /// </summary>
    public static class CourseListScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            kit.Finish();
        }
    }
}
