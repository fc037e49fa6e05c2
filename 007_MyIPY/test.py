# Loaded by Program.cs from the program's folder on every turn of its loop.
class MyService(object):
    def GetData(self, value):
        return "GetData: " + value

def MyFunction(value):
    return "MyFunction: " + value

AAA = [1, 2, 3]
BBB = {"a": 1}
