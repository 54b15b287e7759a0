import Item


class golem:
    def __init__(self, body):
        self.body = body
        body.GolemSpeak("Hello! Looking for an item.")

    def Frame(self):
        for thing in self.body.LookAround():
            if isinstance(thing, Item) and thing.transform.parent is None:
                self.body.GoToItem(thing)
                self.body.PickUp(thing)
                if thing.transform.parent is not None:
                    self.body.GolemSpeak("Got it!")
                return
