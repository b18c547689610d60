// フォームを作るテストは並列に走らせない(Mono の X11 ドライバが落ちる)
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
