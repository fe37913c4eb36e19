return {
fields={"id","path",},
index={},
}
