// Stand-in for the host application: entry file of the stand-in library.
